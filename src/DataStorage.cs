/*
 * Keeps a static cache of WPF textures keyed by index, which loadTextures fills for indices 0 to
 * maxIndex - 1 and getTexture reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UO_Dings
{
    class DataStorage
    {
        public const int maxIndex = 4096;
        private static Dictionary<int, BitmapSource> textures = new Dictionary<int, BitmapSource>();
        private static Dictionary<string, TextureSmoothCodeBlock> codeBlocks = new Dictionary<string, TextureSmoothCodeBlock>();
        /// <summary>
        /// Every index gets an entry, null where no bitmap exists or the conversion returned null,
        /// so a second call throws ArgumentException on the duplicate keys.
        /// </summary>
        public static void loadTextures()
        {
            for (int i = 0; i < maxIndex; i++)
            {
                System.Drawing.Bitmap bmp = Ultima.Textures.GetTexture(i);
                if (bmp != null)
                {
                    
                    textures.Add(i,BitmapToBitmapSource.CreateBitmapSourceFromBitmap(bmp));
                }
                else
                {
                    textures.Add(i, null);
                
                }
            }
        }

        /// <summary>
        /// Returns null both for indices outside the cache and for cached null entries, so callers
        /// cannot tell the two apart.
        /// </summary>
        public static BitmapSource getTexture(int idx)
        {
            if (textures.Keys.Contains(idx))
            {
                return textures[idx];
            }
            else
            {
                return null;
            }
        }
    }
}
