/// <summary>
/// Plain logging to the console, one line a message.
/// </summary>
public class LogManager
{
    public static void Log(string msg)
    {
        System.Console.WriteLine("[Log] " + msg);
    }

    public static void LogWarning(string msg)
    {
        System.Console.WriteLine("[Warning] " + msg);
    }

    public static void LogError(string msg)
    {
        System.Console.WriteLine("[Error] " + msg);
    }
}
