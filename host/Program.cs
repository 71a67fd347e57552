// The start: does the Unity player's part. It builds the start scene's objects, steps frames and
// reads typed commands on standard input, standing in for the touch screen and the display.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Session
{
    public const float FrameTime = 1f / 30f;

    public Session(string prefsPath)
    {
        if (prefsPath != null)
        {
            PlayerPrefs.FilePath = prefsPath;
        }
    }

    /// <summary>
    /// The start scene: the main camera, the NGUI root with its camera and UIManager, the ad
    /// object and the game's own start object; then the first frame.
    /// </summary>
    public string Start()
    {
        return Capture(delegate
        {
            GameObject mainCamera = new GameObject("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();

            GameObject game = new GameObject("GameRoot");
            game.AddComponent<GameRoot>();

            GameObject uiRoot = new GameObject("UI Root");
            GameObject uiCamera = new GameObject("Camera");
            uiCamera.transform.parent = uiRoot.transform;
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
            GameObject anchor = new GameObject("Anchor");
            anchor.transform.parent = uiCamera.transform;
            uiRoot.AddComponent<DontDestroy>();
            UIManager manager = uiRoot.AddComponent<UIManager>();
            manager.allUIRoot = anchor;

            GameObject ad = new GameObject("InitializeAd");
            ad.AddComponent<DontDestroy>();
            ad.AddComponent<InitializeAd>();

            Engine.Step(FrameTime);
        });
    }

    /// <summary>Runs one typed command and returns what it printed, the engine's log included.</summary>
    public string Run(string line)
    {
        return Capture(delegate { Execute(line.Trim()); });
    }

    public bool Quit { get; private set; }

    private static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        TextWriter oldError = Console.Error;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        try
        {
            action();
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
        }
        finally
        {
            Console.SetOut(old);
            Console.SetError(oldError);
        }
        return output.ToString();
    }

    private void Execute(string line)
    {
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "screen":
                PrintScreen();
                break;
            case "click":
                Send(words[1], "OnClick", null);
                break;
            case "send":
                Send(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Step(FrameTime);
                break;
            case "step":
                Step(words.Length > 1 ? int.Parse(words[1]) : 1);
                break;
            case "wait":
                Step((int)Math.Ceiling(float.Parse(words[1]) / FrameTime));
                break;
            case "touch":
                Touch(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "pos":
                PrintPosition(words[1]);
                break;
            case "place":
                Place(words[1]);
                break;
            case "quit":
                Quit = true;
                break;
            default:
                Console.WriteLine("unknown command: " + words[0] + " (screen, click, send, key, touch, step, wait, pos, place, quit)");
                break;
        }
    }

    /// <summary>
    /// Puts a view into the scene as a root object under its own name, as a written scene would
    /// hold it: a path under Resources, or a .prefab file's path without the extension.
    /// </summary>
    private void Place(string path)
    {
        if (File.Exists(path + ".prefab"))
            path = Path.GetFullPath(path);
        UnityEngine.Object template = Resources.Load(path);
        if (template == null)
        {
            Console.WriteLine("no view " + path);
            return;
        }
        UnityEngine.Object.Instantiate(template).name = template.name;
        Engine.Step(FrameTime);
    }

    /// <summary>
    /// A tap on the 3D object at path: rays from the screen hit it while the finger is down for a
    /// frame, and the UI object at uiPath, if given, hears the tap as OnClick.
    /// </summary>
    private void Touch(string path, string uiPath)
    {
        GameObject target = Find(path);
        if (target == null)
        {
            Console.WriteLine("no active object " + path);
            return;
        }
        Physics.touched = target.transform;
        Input.SetMouse(Vector3.zero, true);
        Engine.Step(FrameTime);
        if (uiPath != null)
            Send(uiPath, "OnClick", null);
        Input.SetMouse(Vector3.zero, false);
        Physics.touched = null;
        Engine.Step(FrameTime);
    }

    private static void PrintPosition(string path)
    {
        GameObject target = Find(path);
        if (target == null)
            Console.WriteLine("no active object " + path);
        else
            Console.WriteLine(path + " at " + target.transform.localPosition + " scale " + target.transform.localScale + " forward " + target.transform.forward);
    }

    private void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>
    /// Sends a method to the first active object whose path is the given one or ends with it, as an
    /// NGUI button or toggle hears a touch; then a frame passes.
    /// </summary>
    private void Send(string path, string method, string arg)
    {
        GameObject target = Find(path);
        if (target == null)
        {
            Console.WriteLine("no active object " + path);
            return;
        }
        if (arg == null)
        {
            target.SendMessage(method);
        }
        else
        {
            target.SendMessage(method, ParseArg(target, method, arg));
        }
        Engine.Step(FrameTime);
    }

    private static object ParseArg(GameObject target, string method, string arg)
    {
        foreach (MonoBehaviour behaviour in target.GetComponentsInChildren<MonoBehaviour>())
        {
            if (behaviour.gameObject != target)
                continue;
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null || info.GetParameters().Length != 1)
                continue;
            Type type = info.GetParameters()[0].ParameterType;
            if (arg.StartsWith("@"))
            {
                GameObject other = Find(arg.Substring(1));
                if (type == typeof(Collision) && other != null)
                {
                    Collision collision = new Collision();
                    ContactPoint contact = new ContactPoint();
                    contact.point = target.transform.position;
                    contact.otherCollider = other.GetComponent<Collider>();
                    collision.contacts = new ContactPoint[] { contact };
                    return collision;
                }
                return type == typeof(GameObject) || other == null ? other : (object)other.GetComponent(type);
            }
            string[] parts = arg.Split(',');
            if (type == typeof(Vector2))
                return new Vector2(float.Parse(parts[0]), float.Parse(parts[1]));
            if (type == typeof(Vector3))
                return new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]));
            if (type.IsEnum)
                return Enum.Parse(type, arg);
            return Convert.ChangeType(arg, type);
        }
        return arg;
    }

    private static GameObject Find(string path)
    {
        foreach (GameObject root in Engine.Roots)
        {
            GameObject found = Find(root, "", path);
            if (found != null)
                return found;
        }
        return null;
    }

    private static GameObject Find(GameObject go, string parentPath, string path)
    {
        if (!go.activeSelf)
            return null;
        string myPath = parentPath + "/" + go.name;
        if (myPath == path || myPath.EndsWith("/" + path))
            return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject found = Find(go.transform.GetChild(i).gameObject, myPath, path);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>The active objects of the scene, with their labels' text and sprites' names.</summary>
    private void PrintScreen()
    {
        foreach (GameObject root in Engine.Roots)
        {
            Print(root, 0);
        }
    }

    private static void Print(GameObject go, int depth)
    {
        if (!go.activeSelf)
            return;
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
            line.Append(" \"").Append(label.text).Append('"');
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
        {
            line.Append(" [").Append(sprite.spriteName).Append(']');
            if (sprite.color != Color.white)
                line.Append(" color=").Append(sprite.color);
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Print(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}

public static class Program
{
    /// <summary>Usage: Host [--prefs FILE]. Commands are read from standard input, one a line.</summary>
    public static void Main(string[] args)
    {
        string prefs = args.Length > 1 && args[0] == "--prefs" ? args[1] : null;
        Session session = new Session(prefs);
        Console.Write(session.Start());
        string line;
        while (!session.Quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(session.Run(line));
        }
    }
}
