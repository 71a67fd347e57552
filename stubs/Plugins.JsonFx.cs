// Stand-in for JsonFx as shipped with the A* Pathfinding plug-in
// (Pathfinding.Serialization.JsonFx): JsonWriter and JsonReader hand on to System.Text.Json,
// public fields included.
using System.Text.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriter
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string Serialize(object value)
        {
            if (value == null)
                return "null";
            return JsonSerializer.Serialize(value, value.GetType(), Options);
        }
    }

    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonSerializer.Deserialize<T>(value, JsonWriter.Options);
        }
    }
}
