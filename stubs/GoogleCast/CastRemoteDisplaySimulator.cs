// Stand-in for Google.Cast.RemoteDisplay.Internal.CastRemoteDisplaySimulator (Google Cast Remote Display plugin): the editor simulator's component; in the editor the manager stand-in finds its receiver only while one is in the scene.
using UnityEngine;

namespace Google.Cast.RemoteDisplay.Internal
{
    public class CastRemoteDisplaySimulator : MonoBehaviour
    {
    }
}
