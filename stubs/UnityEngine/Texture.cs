// Stand-in for Unity's graphics and audio assets: Texture2D (real PNG/JPG via StbImageSharp), Sprite, RenderTexture, Camera, AudioSource/AudioClip.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        internal int w, h;
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    public class Texture2D : Texture
    {
        // Rows from the bottom up, as in Unity (pixel (0, 0) is the lower-left one).
        Color32[] pixels;

        /// <summary>
        /// The format and mipmap flag are ignored here, unlike Unity; every texture stores RGBA
        /// Color32 pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public Texture2D(int width, int height)
        {
            w = Math.Max(1, width);
            h = Math.Max(1, height);
            pixels = new Color32[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(205, 205, 205, 255);
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try
            {
                img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                // Data that does not decode leaves an 8x8 placeholder, as in Unity.
                w = h = 8;
                pixels = new Color32[64];
                for (int i = 0; i < 64; i++) pixels[i] = new Color32(255, 255, 255, 255);
                return false;
            }
            w = img.Width;
            h = img.Height;
            pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int s = ((h - 1 - y) * w + x) * 4;
                    pixels[y * w + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                }
            return true;
        }

        byte[] TopDownRgba()
        {
            var data = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    int d = ((h - 1 - y) * w + x) * 4;
                    data[d] = c.r; data[d + 1] = c.g; data[d + 2] = c.b; data[d + 3] = c.a;
                }
            return data;
        }

        public byte[] EncodeToPNG()
        {
            using (var ms = new MemoryStream())
            {
                new ImageWriter().WritePng(TopDownRgba(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
        public byte[] EncodeToJPG()
        {
            using (var ms = new MemoryStream())
            {
                new ImageWriter().WriteJpg(TopDownRgba(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, 75);
                return ms.ToArray();
            }
        }

        void SetPixel(int x, int y, Color32 c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        /// <summary>
        /// Apply does nothing in this stub, since pixels are read straight from the array; Unity
        /// uploads the changes to the GPU.
        /// </summary>
        public void Apply() { }

        // Copies from RenderTexture.active (or the blank screen when none is active) into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j;
                    Color32 c = rt != null && sx < rt.width && sy < rt.height && sx >= 0 && sy >= 0 ? rt.pixels[sy * rt.width + sx] : new Color32(0, 0, 0, 255);
                    SetPixel(destX + i, destY + j, c);
                }
        }
    }

    public class RenderTexture : Texture
    {
        internal Color32[] pixels;
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth)
        {
            // The depth argument is ignored, and sizes are not raised to at least 1 as Texture2D
            // does.
            w = width; h = height;
            pixels = new Color32[w * h];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is dropped and Sprite has no pivot property here, unlike Unity's Sprite.
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    // A camera render is a renderer here: it fills the target texture with Unity's default background colour.
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public void Render()
        {
            RenderTexture t = targetTexture;
            if (t == null) return;
            Color32 c = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
            for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = c;
        }
    }

    public class AudioClip : Object
    {
    }

    // Nothing is heard.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }
}
