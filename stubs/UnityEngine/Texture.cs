// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, WebCamTexture, WebCamDevice, Sprite, Material and TextAsset (Unity engine): sizes and real pixel arrays, no drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int _width, _height;
        public virtual int width { get { return _width; } }
        public virtual int height { get { return _height; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        // "JPG" bytes here: this header (magic, width, height) and then the deflated RGB bytes; lossless.
        const uint Magic = 0x474D4953;

        readonly TextureFormat _format;
        Color32[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored here and no mip levels are kept, while Unity builds them when it is
        /// true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _format = textureFormat;
            Resize(width, height);
        }

        public bool Resize(int width, int height)
        {
            _width = width;
            _height = height;
            _pixels = new Color32[width * height];
            return true;
        }

        public Color[] GetPixels() { return GetPixels(0, 0, _width, _height); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > _width || y + blockHeight > _height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                for (int col = 0; col < blockWidth; col++)
                {
                    block[row * blockWidth + col] = _pixels[(y + row) * _width + x + col];
                }
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < _pixels.Length)
            {
                throw new ArgumentException("SetPixels: the array holds fewer than width*height colours");
            }
            for (int i = 0; i < _pixels.Length; i++)
            {
                Color32 c = colors[i];
                if (_format == TextureFormat.RGB24)
                {
                    c.a = 255;
                }
                _pixels[i] = c;
            }
        }

        // Uploads to the graphics card in Unity; the pixels here are already final.
        public void Apply() { }

        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        /// <summary>
        /// quality is ignored here, while Unity uses it to set the JPEG compression.
        /// </summary>
        public byte[] EncodeToJPG(int quality)
        {
            byte[] rgb = new byte[_pixels.Length * 3];
            for (int i = 0; i < _pixels.Length; i++)
            {
                rgb[i * 3] = _pixels[i].r;
                rgb[i * 3 + 1] = _pixels[i].g;
                rgb[i * 3 + 2] = _pixels[i].b;
            }
            MemoryStream ms = new MemoryStream();
            ms.Write(BitConverter.GetBytes(Magic));
            ms.Write(BitConverter.GetBytes(_width));
            ms.Write(BitConverter.GetBytes(_height));
            using (DeflateStream z = new DeflateStream(ms, CompressionLevel.Optimal, true))
            {
                z.Write(rgb);
            }
            return ms.ToArray();
        }

        // Takes the size of the image, as Unity does; false (texture unchanged) for bytes not made by EncodeToJPG.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 12 || BitConverter.ToUInt32(data, 0) != Magic)
            {
                return false;
            }
            int w = BitConverter.ToInt32(data, 4), h = BitConverter.ToInt32(data, 8);
            if (w <= 0 || h <= 0)
            {
                return false;
            }
            byte[] rgb = new byte[w * h * 3];
            try
            {
                using (DeflateStream z = new DeflateStream(new MemoryStream(data, 12, data.Length - 12), CompressionMode.Decompress))
                {
                    z.ReadExactly(rgb);
                }
            }
            catch (Exception e) when (e is InvalidDataException || e is EndOfStreamException)
            {
                return false;
            }
            Resize(w, h);
            for (int i = 0; i < _pixels.Length; i++)
            {
                _pixels[i] = new Color32(rgb[i * 3], rgb[i * 3 + 1], rgb[i * 3 + 2], 255);
            }
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Only the size is kept: depth, format and readWrite are ignored and no pixel storage
        /// exists.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            _width = width;
            _height = height;
        }
    }

    public struct WebCamDevice
    {
        internal WebCamDevice(string name, bool isFrontFacing) { this.name = name; this.isFrontFacing = isFrontFacing; }
        public string name { get; }
        public bool isFrontFacing { get; }
    }

    // A blank camera image of the requested size (640x480 when none asked); like a real camera it
    // reports 16x16 until the first frame after Play.
    public sealed class WebCamTexture : Texture
    {
        int _firstFrame = -1;

        /// <summary>
        /// deviceName is ignored here, while Unity opens the camera of that name.
        /// </summary>
        public WebCamTexture(string deviceName) { }

        /// <summary>
        /// One fixed front camera, whatever the device has.
        /// </summary>
        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice("Front Camera", true) }; } }

        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Always 0 and not mirrored here, while Unity reports the camera's real orientation.
        /// </summary>
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        bool HasFrame { get { return _firstFrame >= 0 && Time.frameCount > _firstFrame; } }
        public override int width { get { return HasFrame ? (requestedWidth > 0 ? requestedWidth : 640) : 16; } }
        public override int height { get { return HasFrame ? (requestedHeight > 0 ? requestedHeight : 480) : 16; } }

        public void Play()
        {
            if (_firstFrame < 0)
            {
                _firstFrame = Time.frameCount;
            }
            isPlaying = true;
        }

        public void Pause() { isPlaying = false; }

        public void Stop()
        {
            isPlaying = false;
            _firstFrame = -1;
        }

        public Color[] GetPixels() { return GetPixels(0, 0, width, height); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            Color[] block = new Color[blockWidth * blockHeight];
            // Every pixel is opaque black, while Unity returns the camera's current image.
            Array.Fill(block, Color.black);
            return block;
        }
    }

    public sealed class Sprite : Object
    {
        internal Sprite(Texture2D texture, Rect rect) { this.texture = texture; this.rect = rect; }
        public Texture2D texture { get; }
        public Rect rect { get; }
    }

    // Named shader properties, held as set; unset floats read 0.
    public class Material : Object
    {
        readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        internal Material() { }

        public float GetFloat(string name) { return _properties.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetFloat(string name, float value) { _properties[name] = value; }
        public void SetColor(string name, Color value) { _properties[name] = value; }
        public void SetColorArray(string name, Color[] values) { _properties[name] = (Color[])values.Clone(); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        /// <summary>
        /// Rebuilt as UTF-8 from text, so binary content can't round-trip, unlike Unity, which
        /// gives the file's raw bytes.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }
}
