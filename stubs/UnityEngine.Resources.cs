// Stand-in for the Unity engine (UnityEngine): Resources (views in text, data text, blank assets), TextAsset, PlayerPrefs in a file, Application, Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Reads Root/path.prefab (a view), Root/path.txt (TextAsset) or Root/path.asset (a blank placeholder).</summary>
    public static class Resources
    {
        /// <summary>
        /// This resolves to a Resources folder next to the running binaries, unlike Unity, whose
        /// Resources are packed into the built player.
        /// </summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>The same object for the same file, as Unity returns; null when there is no file.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string ext in new[] { ".prefab", ".txt", ".asset" })
            {
                string file = Path.Combine(Root, path + ext);
                if (!File.Exists(file))
                    continue;
                string key = ext == ".asset" ? file + "|" + systemTypeInstance.FullName : file;
                Object found;
                if (!loaded.TryGetValue(key, out found) || found.destroyed)
                {
                    found = Read(file, ext, Path.GetFileName(path), systemTypeInstance);
                    loaded[key] = found;
                }
                if (systemTypeInstance.IsInstanceOfType(found))
                    return found;
                if (found is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance))
                    return ((GameObject)found).GetComponent(systemTypeInstance);
            }
            return null;
        }

        static Object Read(string file, string ext, string name, Type type)
        {
            if (ext == ".prefab")
                return ViewReader.Read(file);
            if (ext == ".txt")
            {
                TextAsset asset = new TextAsset();
                asset.mName = name;
                asset.text = File.ReadAllText(file);
                return asset;
            }
            // The .asset file's content is never read, and a blank object is returned instead,
            // unlike Unity, which deserializes the asset's data.
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                return new GameObject(name, false);
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.mName = name;
            return blank;
        }
    }

    /// <summary>
    /// Builds a template object tree from a view's text: a line an object, two spaces of indent a
    /// level, its name then pos=, rot=, scale=, tag=, layer= or !inactive; a "+Type field=value ..."
    /// line adds a component to the object above it. A value "@a/b" is the object (or its component)
    /// at that path under the root, "@a/b:Type.Method" an EventDelegate; an asset field takes a
    /// Resources path, any other a literal.
    /// </summary>
    internal static class ViewReader
    {
        class Pending
        {
            public Component component;
            public List<string> pairs;
            public int line;
        }

        internal static GameObject Read(string file)
        {
            GameObject root = null;
            List<GameObject> stack = new List<GameObject>();
            List<Pending> pending = new List<Pending>();
            HashSet<Component> required = new HashSet<Component>();
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string raw = lines[i].TrimEnd();
                string body = raw.TrimStart(' ');
                if (body.Length == 0 || body.StartsWith("#"))
                    continue;
                int indent = raw.Length - body.Length;
                int level = indent / 2;
                if (indent % 2 != 0 || level > stack.Count || (level == 0 && (object)root != null) || (body[0] == '+' && level == 0))
                    throw Error(file, i, "bad indentation");
                List<string> tokens = Split(body, ' ');
                if (body[0] == '+')
                {
                    GameObject owner = stack[level - 1];
                    Type type = FindType(tokens[0].Substring(1));
                    if (type == null)
                        throw Error(file, i, "unknown component " + tokens[0]);
                    // a component that a [RequireComponent] already added is reused once
                    Component c = owner.GetComponent(type);
                    if ((object)c == null || (!(c is Transform) && !required.Remove(c)))
                    {
                        int before = owner.components.Count;
                        c = owner.AddComponent(type);
                        for (int k = before; k < owner.components.Count - 1; k++)
                            required.Add(owner.components[k]);
                    }
                    tokens.RemoveAt(0);
                    pending.Add(new Pending { component = c, pairs = tokens, line = i });
                    continue;
                }
                GameObject go = new GameObject(Unquote(tokens[0]), false);
                stack.RemoveRange(level, stack.Count - level);
                if (level == 0)
                    root = go;
                else
                {
                    go.transform.parent = stack[level - 1].transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localScale = Vector3.one;
                }
                stack.Add(go);
                for (int t = 1; t < tokens.Count; t++)
                {
                    string tok = tokens[t];
                    if (tok == "!inactive")
                    {
                        go.mActiveSelf = false;
                        continue;
                    }
                    int eq = tok.IndexOf('=');
                    string key = eq < 0 ? tok : tok.Substring(0, eq);
                    string value = eq < 0 ? "" : tok.Substring(eq + 1);
                    if (key == "pos")
                        go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), null);
                    else if (key == "scale")
                        go.transform.localScale = (Vector3)Convert(value, typeof(Vector3), null);
                    else if (key == "rot")
                        go.transform.localRotation = Quaternion.Euler((Vector3)Convert(value, typeof(Vector3), null));
                    else if (key == "tag")
                        go.tag = Unquote(value);
                    else if (key == "layer")
                        go.layer = int.Parse(value, CultureInfo.InvariantCulture);
                    else
                        throw Error(file, i, "unknown object setting " + tok);
                }
            }
            if ((object)root == null)
                throw Error(file, 0, "no root object");
            foreach (Pending p in pending)
            {
                foreach (string pair in p.pairs)
                {
                    int eq = pair.IndexOf('=');
                    if (eq <= 0)
                        throw Error(file, p.line, "expected field=value: " + pair);
                    try
                    {
                        Assign(p.component, pair.Substring(0, eq), pair.Substring(eq + 1), root);
                    }
                    catch (Exception e) when (!(e is InvalidDataException))
                    {
                        throw Error(file, p.line, pair + ": " + e.Message);
                    }
                }
            }
            return root;
        }

        static Exception Error(string file, int line, string message)
        {
            return new InvalidDataException(file + ":" + (line + 1) + ": " + message);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
                return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && (name == "EventDelegate" || typeof(Component).IsAssignableFrom(t)))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            if (found != null)
                types[name] = found;
            return found;
        }

        /// <summary>Sets a field (public or not) or a settable property.</summary>
        static void Assign(Component c, string member, string value, GameObject root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(c, Convert(value, f.FieldType, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(c, Convert(value, p.PropertyType, root));
                    return;
                }
            }
            throw new MissingMemberException(c.GetType().Name + " has no field or property " + member);
        }

        internal static object Convert(string value, Type type, GameObject root)
        {
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<string> parts = value.Length == 0 ? new List<string>() : Split(value, ',');
                IList list = type.IsArray ? (IList)Array.CreateInstance(item, parts.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Count; i++)
                {
                    object v = Convert(parts[i].Trim(), item, root);
                    if (type.IsArray)
                        list[i] = v;
                    else
                        list.Add(v);
                }
                return list;
            }
            if (type.Name == "EventDelegate")
                return MakeDelegate(value, type, root);
            if (value.StartsWith("@") && (typeof(Object).IsAssignableFrom(type) || type == typeof(object)))
            {
                GameObject target = Resolve(value, root);
                if (type.IsAssignableFrom(typeof(GameObject)))
                    return target;
                Component comp = target.GetComponent(type);
                if ((object)comp == null)
                    throw new InvalidOperationException(value + " has no " + type.Name);
                return comp;
            }
            if (value == "null" && !type.IsValueType)
                return null;
            if (type == typeof(string))
                return Unquote(value);
            if (typeof(Object).IsAssignableFrom(type))
                return Resources.Load(Unquote(value), type);
            if (type.IsEnum)
                return Enum.Parse(type, value.Replace('|', ','), true);
            if (type == typeof(bool))
                return bool.Parse(value);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Quaternion) || type == typeof(Rect))
            {
                List<string> parts = Split(value.Trim('(', ')'), ',');
                float[] n = new float[4];
                for (int i = 0; i < parts.Count && i < 4; i++)
                    n[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
                if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
                if (type == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
                if (type == typeof(Color)) return new Color(n[0], n[1], n[2], parts.Count > 3 ? n[3] : 1f);
                return parts.Count > 3 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]);
            }
            return System.Convert.ChangeType(Unquote(value), type, CultureInfo.InvariantCulture);
        }

        /// <summary>"@path:ComponentType.Method" -> new EventDelegate(component, "Method").</summary>
        static object MakeDelegate(string value, Type type, GameObject root)
        {
            int colon = value.LastIndexOf(':');
            int dot = value.LastIndexOf('.');
            if (!value.StartsWith("@") || colon < 0 || dot < colon)
                throw new FormatException("expected @path:Component.Method, got " + value);
            GameObject target = Resolve(value.Substring(0, colon), root);
            string compName = value.Substring(colon + 1, dot - colon - 1);
            Type compType = FindType(compName);
            Component comp = compType == null ? null : target.GetComponent(compType);
            if ((object)comp == null)
                throw new InvalidOperationException(value.Substring(0, colon) + " has no " + compName);
            return Activator.CreateInstance(type, comp, value.Substring(dot + 1));
        }

        static GameObject Resolve(string reference, GameObject root)
        {
            string path = reference.Substring(1).Trim('/');
            if (path.Length == 0)
                return root;
            Transform t = root.transform.Find(Unquote(path));
            if ((object)t == null)
                throw new InvalidOperationException("no object at " + reference);
            return t.gameObject;
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"')
                return s;
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                char ch = s[i];
                if (ch == '\\' && i + 1 < s.Length - 1)
                {
                    ch = s[++i];
                    ch = ch == 'n' ? '\n' : (ch == 't' ? '\t' : ch);
                }
                sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>Splits on a separator outside "quotes" and (parentheses).</summary>
        static List<string> Split(string s, char sep)
        {
            List<string> parts = new List<string>();
            StringBuilder cur = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (quoted && ch == '\\' && i + 1 < s.Length)
                {
                    cur.Append(ch).Append(s[++i]);
                    continue;
                }
                if (ch == '"')
                    quoted = !quoted;
                else if (!quoted && ch == '(')
                    depth++;
                else if (!quoted && ch == ')')
                    depth--;
                else if (!quoted && depth == 0 && ch == sep)
                {
                    if (cur.Length > 0 || sep != ' ')
                        parts.Add(cur.ToString());
                    cur.Clear();
                    continue;
                }
                cur.Append(ch);
            }
            if (cur.Length > 0 || (sep != ' ' && parts.Count > 0))
                parts.Add(cur.ToString());
            return parts;
        }
    }

    /// <summary>Kept in a plain text (JSON) file at FilePath, written on every Set* and Save().</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// A relative path, so the file lands in the working directory, unlike Unity, which keeps
        /// prefs in a platform store such as the registry on Windows.
        /// </summary>
        static string filePath = "player.prefs";
        static Dictionary<string, string> values;
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        /// <summary>Each value is kept with its kind: "i" + int or "s" + string.</summary>
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(filePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath)) : new Dictionary<string, string>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key)
        {
            string s;
            int v;
            return Values.TryGetValue(key, out s) && s.StartsWith("i") && int.TryParse(s.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        public static string GetString(string key)
        {
            string s;
            return Values.TryGetValue(key, out s) && s.StartsWith("s") ? s.Substring(1) : "";
        }

        /// <summary>
        /// The file is rewritten on every set, unlike Unity, which writes to disk only on Save or
        /// when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = "i" + value.ToString(CultureInfo.InvariantCulture); Save(); }
        public static void SetString(string key, string value) { Values[key] = "s" + value; Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllText(filePath, JsonSerializer.Serialize(Values, json));
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public static class Application
    {
        /// <summary>
        /// This always reports Android, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>The process's UI culture: a Chinese one is ChineseSimplified, any other English.</summary>
        public static SystemLanguage systemLanguage
        {
            // Only two languages can come out, unlike Unity, which reports the operating system's
            // language from a long list.
            get { return System.Globalization.CultureInfo.CurrentUICulture.Name.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English; }
        }
        /// <summary>
        /// This only prints the address, unlike Unity, which opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
        /// <summary>
        /// This only prints, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { Console.WriteLine("[Application] Quit"); }

        /// <summary>No engine scenes: at the end of the frame every root not kept by DontDestroyOnLoad is destroyed; nothing is added.</summary>
        public static void LoadLevel(string name)
        {
            // No scene is read or loaded, unlike Unity, which loads the named level.
            Engine.levelLoading = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, unlike Unity, which gives the real window size in
        /// pixels.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
