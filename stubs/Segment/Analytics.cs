// Stand-in for Segmentio.Analytics, Client and Segmentio.Model.Traits/Properties (Segment .NET analytics): calls are kept in StandIn.AnalyticsLog.
using System.Collections.Generic;
using Segmentio.Model;

namespace Segmentio
{
    public static class Analytics
    {
        public static Client Client { get; private set; }

        public static void Initialize(string writeKey)
        {
            Client = new Client(writeKey);
        }
    }

    public class Client
    {
        private readonly string _writeKey;
        private int _queued;

        internal Client(string writeKey)
        {
            _writeKey = writeKey;
        }

        public void Identify(string userId, Traits traits)
        {
            Send("identify", userId, traits);
        }

        public void Track(string userId, string eventName, Properties properties)
        {
            Send(eventName, userId, properties);
        }

        // Sends the queued calls in one batch.
        public void Flush()
        {
            // Segment's own Flush posts the queued calls to its servers; here nothing is sent, and
            // only the write key and the count of calls since the last flush are logged.
            StandIn.AnalyticsLog.Add("Segment", "flush", new Dictionary<string, object> { { "writeKey", _writeKey }, { "calls", _queued } });
            _queued = 0;
        }

        private void Send(string name, string userId, IDictionary<string, object> values)
        {
            Dictionary<string, object> entry = values == null ? new Dictionary<string, object>() : new Dictionary<string, object>(values);
            entry["userId"] = userId;
            _queued++;
            StandIn.AnalyticsLog.Add("Segment", name, entry);
        }
    }
}

namespace Segmentio.Model
{
    public class Traits : Dictionary<string, object>
    {
    }

    public class Properties : Dictionary<string, object>
    {
        public Properties Put(string key, object value)
        {
            this[key] = value;
            return this;
        }
    }
}
