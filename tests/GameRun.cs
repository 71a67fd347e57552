using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game through the host's own start code, in a load context of its own so that
/// every run starts with fresh statics, as a new process would.
/// </summary>
public class GameRun
{
    private class Context : AssemblyLoadContext
    {
        public Context() : base(true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            if (name.Name == "Host" || name.Name == "Game" || name.Name == "Stubs")
                return LoadFromAssemblyPath(path);
            return null;
        }
    }

    private readonly Context context = new Context();
    private readonly object session;
    public readonly string Prefs;
    public string Output;

    public GameRun(string prefs = null)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Assembly host = context.LoadFromAssemblyName(new AssemblyName("Host"));
        session = Activator.CreateInstance(host.GetType("Session"), Prefs);
        Output = (string)session.GetType().GetMethod("Start").Invoke(session, null);
    }

    /// <summary>Types the commands, one a line, and returns what they printed.</summary>
    public string Type(params string[] lines)
    {
        string printed = "";
        foreach (string line in lines)
        {
            printed += (string)session.GetType().GetMethod("Run").Invoke(session, new object[] { line });
        }
        Output = printed;
        Assert.DoesNotContain("error:", printed);
        Assert.DoesNotContain("[Error]", printed);
        return printed;
    }

    public string Screen()
    {
        return Type("screen");
    }

    /// <summary>The position the host prints for the object at path.</summary>
    public float[] Pos(string path)
    {
        Match m = Regex.Match(Type("pos " + path), "at \\((-?[\\d.]+), (-?[\\d.]+), (-?[\\d.]+)\\)");
        Assert.True(m.Success, Output);
        return new[] { float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value) };
    }

    /// <summary>A static field of a type in the game's run, for the few tests that set an answer.</summary>
    public void SetStatic(string typeName, string field, object value)
    {
        FindType(typeName).GetField(field).SetValue(null, value);
    }

    /// <summary>Calls a static method that nothing on the screen reaches.</summary>
    public void CallStatic(string typeName, string method)
    {
        FindType(typeName).GetMethod(method).Invoke(null, null);
    }

    private Type FindType(string typeName)
    {
        foreach (Assembly assembly in context.Assemblies)
        {
            Type type = assembly.GetType(typeName);
            if (type != null)
                return type;
        }
        throw new ArgumentException(typeName);
    }
}
