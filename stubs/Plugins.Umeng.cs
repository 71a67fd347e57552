// Stand-in for the Umeng analytics plug-in (Umeng.GA, Umeng.Analytics, UMAnalyticsInterface):
// prints each call and does nothing else.
using System.Collections.Generic;

namespace Umeng
{
    /// <summary>
    /// Each method here only prints its arguments to the console; the real Umeng plug-in reports
    /// them to its analytics service, which this stub never does.
    /// </summary>
    public class GA
    {
        public static void Buy(string item, int amount, int price)
        {
            System.Console.WriteLine("[Umeng] GA.Buy " + item + " " + amount + " " + price);
        }

        public static void Use(string item, int amount, int price)
        {
            System.Console.WriteLine("[Umeng] GA.Use " + item + " " + amount + " " + price);
        }

        public static void FinishLevel(string level)
        {
            System.Console.WriteLine("[Umeng] GA.FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            System.Console.WriteLine("[Umeng] GA.FailLevel " + level);
        }
    }

    public class Analytics
    {
        public static void Event(string eventId)
        {
            System.Console.WriteLine("[Umeng] Analytics.Event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            System.Console.WriteLine("[Umeng] Analytics.Event " + eventId + " " + label);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in attributes)
                pairs.Add(pair.Key + "=" + pair.Value);
            System.Console.WriteLine("[Umeng] Analytics.Event " + eventId + " " + string.Join(",", pairs));
        }
    }
}

public class UMAnalyticsInterface
{
    public static void Purchase(string item)
    {
        System.Console.WriteLine("[Umeng] UMAnalyticsInterface.Purchase " + item);
    }
}
