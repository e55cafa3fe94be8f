// Stand-in settings of the engine-values part (not Unity API): blank assets for Resources placeholders and device answers.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Video;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Assets
    {
        public const int BlankTextureSize = 64;

        // A blank asset of an engine asset type, or null when the type is not one.
        public static Object CreateBlank(Type type, string name)
        {
            Object asset;
            if (type == typeof(Sprite))
            {
                asset = new Sprite(BlankTexture(name), new Rect(0f, 0f, BlankTextureSize, BlankTextureSize));
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                asset = BlankTexture(name);
            }
            else if (type == typeof(AudioClip))
            {
                asset = new AudioClip(DeviceSettings.AudioClipSeconds);
            }
            else if (type == typeof(Material))
            {
                asset = new Material();
            }
            else if (type == typeof(VideoClip))
            {
                asset = new VideoClip();
            }
            else if (type == typeof(TextAsset))
            {
                asset = new TextAsset(string.Empty);
            }
            else if (type == typeof(AudioMixer))
            {
                asset = new AudioMixer();
            }
            else
            {
                return null;
            }
            asset.name = name;
            return asset;
        }

        static Texture2D BlankTexture(string name)
        {
            Texture2D tex = new Texture2D(BlankTextureSize, BlankTextureSize);
            Color[] white = new Color[BlankTextureSize * BlankTextureSize];
            Array.Fill(white, Color.white);
            tex.SetPixels(white);
            tex.name = name;
            return tex;
        }
    }

    public static class VideoSettings
    {
        // How long every video plays before loopPointReached.
        public static float LengthSeconds = 3f;
    }

    public static class DeviceSettings
    {
        // Length of a blank AudioClip.
        public static float AudioClipSeconds = 1f;
        // Where LocationService reports the device to be.
        public static float Latitude, Longitude;
        // Build.VERSION.SDK_INT answered on the Android path.
        public static int AndroidSdkInt = 29;
    }
}
