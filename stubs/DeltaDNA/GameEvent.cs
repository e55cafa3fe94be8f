// Stand-in for DeltaDNA.GameEvent (DeltaDNA analytics SDK): an event name with its parameters.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent
    {
        internal readonly string Name;
        internal readonly Dictionary<string, object> Params = new Dictionary<string, object>();

        public GameEvent(string name)
        {
            Name = name;
        }

        // A later value for the same key replaces the earlier one.
        public GameEvent AddParam(string key, object value)
        {
            Params[key] = value;
            return this;
        }

        public Dictionary<string, object> AsDictionary()
        {
            return new Dictionary<string, object>
            {
                { "eventName", Name },
                { "eventParams", new Dictionary<string, object>(Params) }
            };
        }
    }
}
