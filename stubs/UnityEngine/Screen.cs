// Stand-in for UnityEngine.Screen (Unity engine): the size StandIn.Engine sets; orientation turns it.
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Screen size lives in StandIn.Engine; setting orientation swaps width and height to match it.
    /// </summary>
    public static class Screen
    {
        static ScreenOrientation s_orientation = ScreenOrientation.AutoRotation;

        public static int width { get { return Engine.ScreenWidth; } }
        public static int height { get { return Engine.ScreenHeight; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = -2;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        /// <summary>
        /// This stub gives the window size; in windowed mode Unity gives the desktop's resolution
        /// instead.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = Engine.ScreenWidth, height = Engine.ScreenHeight }; } }

        // A portrait orientation makes the screen taller than wide, a landscape one wider than tall.
        public static ScreenOrientation orientation
        {
            get
            {
                if (s_orientation != ScreenOrientation.AutoRotation)
                {
                    return s_orientation;
                }
                return height >= width ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft;
            }
            set
            {
                s_orientation = value;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                if ((portrait && width > height) || (landscape && height > width))
                {
                    int w = Engine.ScreenWidth;
                    Engine.ScreenWidth = Engine.ScreenHeight;
                    Engine.ScreenHeight = w;
                }
            }
        }

        /// <summary>
        /// This stub applies the new size at once; Unity applies it when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Engine.ScreenWidth = width;
            Engine.ScreenHeight = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            s_orientation = ScreenOrientation.AutoRotation;
            fullScreen = true;
            sleepTimeout = -2;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }
}
