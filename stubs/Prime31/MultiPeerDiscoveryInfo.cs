// Stand-in for Prime31.MultiPeerDiscoveryInfo (Prime31 MultiPeer plugin): the found-peer message: the peer's id and the discovery info it advertises.
using System.Collections.Generic;

namespace Prime31
{
    public class MultiPeerDiscoveryInfo
    {
        public readonly string peerId;
        public readonly Dictionary<string, string> info;

        internal MultiPeerDiscoveryInfo(string peerId, Dictionary<string, string> info)
        {
            this.peerId = peerId;
            this.info = info ?? new Dictionary<string, string>();
        }
    }
}
