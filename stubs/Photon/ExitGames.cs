// Stand-in for ExitGames.Client.Photon (Photon's client library): Hashtable, EventData, OperationResponse, SendOptions.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    // Photon's Hashtable: a dictionary whose indexer answers null for a missing key.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }
    }

    public class EventData
    {
        public byte Code;
        public object CustomData;
    }

    // Declared for the game's IWebRpcCallback; nothing here sends web RPCs.
    public class OperationResponse
    {
    }

    // Everything travels over the relay's TCP link, so every send is reliable.
    public struct SendOptions
    {
        public static readonly SendOptions SendReliable = new SendOptions();
    }
}
