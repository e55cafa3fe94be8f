// Stand-in for SoftMasking.SoftMask (Soft Mask for Unity UI): the component and the separate mask it uses; nothing is drawn here.
using UnityEngine;

namespace SoftMasking
{
    public class SoftMask : MonoBehaviour
    {
        [SerializeField] private RectTransform m_SeparateMask;

        // The RectTransform whose shape masks the children; null means this object's own.
        public RectTransform separateMask
        {
            get { return m_SeparateMask; }
            set { m_SeparateMask = value; }
        }
    }
}
