/*
 * At Awake, turns on the landscape canvas or the portrait canvas depending on whether the screen
 * is wider than it is tall. The other canvas keeps whatever active state it had in the scene.
 */
using UnityEngine;

namespace Weltafen
{
    public class VsUI_ScreenDetector : MonoBehaviour
    {
        GameObject PortraitUI;
        GameObject LandscapeUI;

        void Awake()
        {
            var self_transform = this.gameObject.transform;
            PortraitUI = self_transform.Find("Canvas - Portrait").gameObject;
            LandscapeUI = self_transform.Find("Canvas - Landscape").gameObject;

            int width = Screen.width;
            int height = Screen.height;

            // A square screen, where width equals height, counts as portrait.
            if (width > height)
            {
                LandscapeUI.SetActive(true);
            }
            else
            {
                PortraitUI.SetActive(true);
            }
        }
    }
}
