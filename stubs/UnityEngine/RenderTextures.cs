// Stand-in for UnityEngine (Unity's engine API): textures, screen reads and PNG encoding.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        static Texture2D white;
        readonly int bpp;
        readonly byte[] pixels; // rows bottom-up, as in Unity

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored, and every format but RGB24 is stored as four bytes per pixel; Unity
        /// builds a mip chain when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height;
            bpp = format == TextureFormat.RGB24 ? 3 : 4;
            pixels = new byte[width * height * bpp];
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null)
                {
                    white = new Texture2D(4, 4) { name = "UnityWhite" };
                    System.Array.Fill(white.pixels, (byte)255);
                }
                return white;
            }
        }

        // The screen is blank: the part of the rect on screen reads as opaque black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, tx = destX + x, ty = destY + y;
                    if (sx < 0 || sy < 0 || sx >= Screen.width || sy >= Screen.height || tx >= width || ty >= height || tx < 0 || ty < 0) continue;
                    int i = (ty * width + tx) * bpp;
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
                    if (bpp == 4) pixels[i + 3] = 255;
                }
        }

        /// <summary>
        /// Apply does nothing here, unlike Unity, which uploads the pixels to the GPU; EncodeToPNG
        /// reads the pixel array directly.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(pixels, y * width * bpp, width * bpp);
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width); BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = (byte)(bpp == 4 ? 6 : 2);
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0u - (crc & 1)));
            }
            BigEndian(b, 8 + data.Length, ~crc);
            s.Write(b);
        }
    }
}
