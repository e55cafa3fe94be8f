// Stand-in for Prime31.MultiPeerDiscoveryInfo (Prime31 MultiPeer plugin): the found-peer message; the game reads none of its data.
namespace Prime31
{
    public class MultiPeerDiscoveryInfo
    {
    }
}
