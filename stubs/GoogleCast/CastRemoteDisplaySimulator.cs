// Stand-in for Google.Cast.RemoteDisplay.Internal.CastRemoteDisplaySimulator (Google Cast Remote Display plugin): the editor simulator's component; the manager stand-in already plays the receiver, so this adds nothing.
using UnityEngine;

namespace Google.Cast.RemoteDisplay.Internal
{
    public class CastRemoteDisplaySimulator : MonoBehaviour
    {
    }
}
