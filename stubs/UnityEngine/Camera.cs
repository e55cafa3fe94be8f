// Stand-in for UnityEngine.Camera, Display, RenderBuffer and ScreenCapture (Unity engine): cameras and displays hold and report their settings; nothing is drawn.
using System.IO;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        Display _display;

        // The first enabled camera tagged or named MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (c.CompareTag("MainCamera") || c.name == "MainCamera" || c.name == "Main Camera")
                    {
                        return c;
                    }
                    first = first ?? c;
                }
                return first;
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : (_display ?? Display.main).width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : (_display ?? Display.main).height; } }

        public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer)
        {
            targetTexture = null;
            _display = colorBuffer.display;
        }
    }

    public struct RenderBuffer
    {
        internal Display display;
    }

    // Display 0 is the device screen; SetDisplayCount adds external displays of 1920x1080 (the Cast/Airplay TV).
    public class Display
    {
        public static Display[] displays = { new Display(0) };
        public static Display main { get { return displays[0]; } }

        readonly int _index;

        Display(int index) { _index = index; }

        public RenderBuffer colorBuffer { get { return new RenderBuffer { display = this }; } }
        public RenderBuffer depthBuffer { get { return new RenderBuffer { display = this }; } }

        internal int width { get { return _index == 0 ? Screen.width : 1920; } }
        internal int height { get { return _index == 0 ? Screen.height : 1080; } }

        internal static void SetDisplayCount(int n)
        {
            Display[] list = new Display[n];
            for (int i = 0; i < n; i++)
            {
                list[i] = i < displays.Length ? displays[i] : new Display(i);
            }
            displays = list;
        }
    }

    public static class ScreenCapture
    {
        // A relative path lands in the save folder, as on a phone; the file is blank (no pixels).
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(path, new byte[0]);
        }
    }
}
