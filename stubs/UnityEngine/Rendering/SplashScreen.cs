// Stand-in for UnityEngine.Rendering.SplashScreen (Unity engine): the splash shows during the first frame only.
namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        public static bool isFinished { get { return Time.frameCount > 1; } }
    }
}
