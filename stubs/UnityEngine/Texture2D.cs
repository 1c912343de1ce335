// Stand-in for Unity's Texture, Texture2D and WWW (UnityEngine). Pixels are Color32 rows from the
// bottom up, as in Unity; PNG goes through SkiaSharp. WWW loads file:// and http:// addresses in
// the background and is done when they have arrived.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using SkiaSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using (SKBitmap bmp = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[(height - 1 - y) * width + x];
                        bmp.SetPixel(x, y, new SKColor(c.r, c.g, c.b, c.a));
                    }
                return bmp.Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
        }

        /// <summary>Replaces size and pixels with the decoded image; false when data is no image.</summary>
        public bool LoadImage(byte[] data)
        {
            using (SKBitmap bmp = SKBitmap.Decode(data))
            {
                if (bmp == null) return false;
                width = bmp.Width;
                height = bmp.Height;
                pixels = new Color32[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        SKColor c = bmp.GetPixel(x, y);
                        pixels[(height - 1 - y) * width + x] = new Color32(c.Red, c.Green, c.Blue, c.Alpha);
                    }
                return true;
            }
        }
    }

    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> load;

        public WWW(string url)
        {
            load = url.StartsWith("file://")
                ? Task.Run(() => File.ReadAllBytes(url.Substring("file://".Length)))
                : http.GetByteArrayAsync(url);
        }

        public bool isDone { get { return load.IsCompleted; } }

        public string error
        {
            get { return load.IsFaulted ? load.Exception.GetBaseException().Message : null; }
        }

        public byte[] bytes { get { return error == null ? load.Result : new byte[0]; } }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }
    }
}
