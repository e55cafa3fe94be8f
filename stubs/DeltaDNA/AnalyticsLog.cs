// Stand-in helper (no library): the one memory log shared by the analytics stand-ins (DeltaDNA, AppsFlyer, Crashlytics, Segment).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    public class AnalyticsEntry
    {
        public string Service;
        public string Name;
        public Dictionary<string, object> Params;

        public override string ToString()
        {
            return Service + " " + Name + " {" + string.Join(", ", Params.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }

    public static class AnalyticsLog
    {
        // Everything the analytics services were sent, oldest first; lock it when reading during a run.
        public static readonly List<AnalyticsEntry> Entries = new List<AnalyticsEntry>();

        internal static void Add(string service, string name, IDictionary<string, object> parameters)
        {
            AnalyticsEntry entry = new AnalyticsEntry
            {
                Service = service,
                Name = name,
                Params = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters)
            };
            lock (Entries)
            {
                Entries.Add(entry);
            }
            Console.WriteLine("[analytics] " + entry);
        }
    }
}
