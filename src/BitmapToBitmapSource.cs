/*
 * Turns a System.Drawing bitmap into a frozen WPF BitmapSource by saving it as PNG into a memory
 * stream and decoding that stream. When the caller is not on the application's dispatcher thread,
 * the decoding runs there instead. Any exception during the conversion yields null.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;

using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Threading;

namespace UO_Dings
{
    public static class BitmapToBitmapSource
    {
        public static BitmapSource CreateBitmapSourceFromBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
                throw new ArgumentNullException("bitmap");

            if (Application.Current.Dispatcher == null)
                return null; // Is it possible?

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png); // Must be PNG to preserve the alpha channel (transparency)
                    stream.Seek(0, SeekOrigin.Begin);

                    // Dispatcher.Invoke waits for the delegate to finish, so the stream is still
                    // open while the overload reads it and is disposed only after the result has
                    // come back.
                    if (InvokeRequired)
                        return (BitmapSource)Application.Current.Dispatcher.Invoke(new Func<Stream, BitmapSource>(CreateBitmapSourceFromBitmap), DispatcherPriority.Normal, stream);
                    else
                        return CreateBitmapSourceFromBitmap(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool InvokeRequired { get { return Dispatcher.CurrentDispatcher != Application.Current.Dispatcher; } }
        private static BitmapSource CreateBitmapSourceFromBitmap(Stream stream)
        {
            // BitmapCacheOption.OnLoad reads all pixels at once, so the image stays valid after
            // the using block disposes the stream.
            BitmapDecoder bitmapDecoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            WriteableBitmap writeableBitmap = new WriteableBitmap(bitmapDecoder.Frames.Single());
            // Freezing makes the bitmap read-only and usable from threads other than the one that
            // created it.
            writeableBitmap.Freeze();

            return writeableBitmap;
        }
    }   
    
}
