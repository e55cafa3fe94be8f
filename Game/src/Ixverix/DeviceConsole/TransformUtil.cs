/*
 * Assigns one layer to a transform's GameObject and to every descendant, depth first; recursion
 * depth grows with hierarchy depth.
 */
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    public class TransformUtil
    {
        public static void SetLayerRecursive(Transform t, int layer)
        {
            t.gameObject.layer = layer;
            int childCount = t.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                Transform child = t.GetChild(i);
                SetLayerRecursive(child, layer);
            }
        }
    }
}
