// A small working replacement for the texture reader of the Ultima library, which no registry
// serves. It reads the game client's texidx.mul and texmaps.mul from the folder the program is
// started in.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Ultima
{
    public static class Textures
    {
        // Both files, read whole on the first call that finds them; the program asks for every
        // texture at start-up.
        private static byte[] indexData, mapData;

        /// <summary>
        /// Returns the texture as a 64x64 or 128x128 bitmap, or null where a file is missing, the
        /// index has no entry in texidx.mul, or the entry is an empty slot.
        /// </summary>
        public static Bitmap GetTexture(int index)
        {
            if (indexData == null && File.Exists("texidx.mul") && File.Exists("texmaps.mul"))
            {
                indexData = File.ReadAllBytes("texidx.mul");
                mapData = File.ReadAllBytes("texmaps.mul");
            }
            if (index < 0 || indexData == null)
            {
                return null;
            }

            // texidx.mul holds one 12-byte entry a texture: offset, length and an unused extra.
            if ((long)index * 12 + 12 > indexData.Length)
            {
                return null;
            }
            int offset = BitConverter.ToInt32(indexData, index * 12);
            int length = BitConverter.ToInt32(indexData, index * 12 + 4);
            if (offset == -1 || length == 0)
            {
                return null;
            }
            // The pixels are read in place from texmaps.mul; a file cut short ends them early.
            int end = Math.Min(length, mapData.Length - offset);

            // 16-bit pixels, rows top to bottom, 5 bits each of red (10-14), green (5-9) and blue (0-4).
            int size = length == 0x2000 ? 64 : 128;
            int[] pixels = new int[size * size];
            for (int i = 0; i < pixels.Length && i * 2 + 1 < end; i++)
            {
                int pixel = mapData[offset + i * 2] | (mapData[offset + i * 2 + 1] << 8);
                int r = ((pixel >> 10) & 0x1F) * 255 / 31;
                int g = ((pixel >> 5) & 0x1F) * 255 / 31;
                int b = (pixel & 0x1F) * 255 / 31;
                pixels[i] = unchecked((int)0xFF000000) | (r << 16) | (g << 8) | b;
            }

            Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppArgb);
            BitmapData bits = bmp.LockBits(new Rectangle(0, 0, size, size), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < size; y++)
            {
                Marshal.Copy(pixels, y * size, bits.Scan0 + y * bits.Stride, size);
            }
            bmp.UnlockBits(bits);
            return bmp;
        }
    }
}
