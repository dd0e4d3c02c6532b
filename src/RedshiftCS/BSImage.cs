/*
 * Holds a picture as four int arrays, one per channel, and converts to and from System.Drawing
 * bitmaps through 32-bit ARGB pixel buffers. LoadImage unpacks each packed pixel into the arrays,
 * and ToBitmap packs them back so a processed image can be shown or written by ExportImage.
 * Equality compares the size and every channel value. The hash uses only the size, so images that
 * compare equal also hash equal.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Bitmap = System.Drawing.Bitmap;
using Rectangle = System.Drawing.Rectangle;

namespace RedshiftCS
{
    // an image as one array per channel, row-major (index y * Width + x), values 0..255

    public class BSImage
    {
        private int width;
        private int height;
        private int[] redData;
        private int[] greenData;
        private int[] blueData;
        private int[] alphaData;

        /// <summary>
        /// All four arrays get width*height entries and start at zero, so a new image is black and
        /// fully transparent.
        /// </summary>
        private BSImage(int width, int height)
        {
            this.width = width;
            this.height = height;
            redData = new int[width * height];
            greenData = new int[width * height];
            blueData = new int[width * height];
            alphaData = new int[width * height];
        }

        public static BSImage CreateEmptyImage(int width, int height)
        {
            return new BSImage(width, height);
        }

        public static BSImage LoadImage(string filename)
        {
            using (Bitmap bmp = new Bitmap(filename))
            {
                BSImage img = new BSImage(bmp.Width, bmp.Height);
                int[] argb = new int[img.alphaData.Length];
                // Locking in Format32bppArgb makes GDI+ deliver one int per pixel whatever the
                // file's own format, so each row is width ints and the buffer can be copied in one
                // call.
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                // The copy is finished before unlocking, so the loop below only reads the managed
                // array.
                bmp.UnlockBits(data);
                for (int i = 0; i < argb.Length; i++)
                {
                    Color32 c = new Color32(argb[i]);
                    img.alphaData[i] = c.a;
                    img.redData[i] = c.r;
                    img.greenData[i] = c.g;
                    img.blueData[i] = c.b;
                }
                return img;
            }
        }

        public int Width { get { return width; } }
        public int Height { get { return height; } }
        public int[] RedData { get { return redData; } }
        public int[] GreenData { get { return greenData; } }
        public int[] BlueData { get { return blueData; } }

        /// <summary>
        /// Alpha has no public array, so this is the only public way to change it after loading;
        /// e.g. FillAlpha(255) makes every pixel opaque.
        /// </summary>
        public void FillAlpha(int val)
        {
            for (int i = 0; i < alphaData.Length; i++)
            {
                alphaData[i] = val;
            }
        }

        public Bitmap ToBitmap()
        {
            int[] argb = new int[alphaData.Length];
            for (int i = 0; i < argb.Length; i++)
            {
                argb[i] = new Color32(alphaData[i], redData[i], greenData[i], blueData[i]).ARGB;
            }
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(argb, 0, data.Scan0, argb.Length);
            bmp.UnlockBits(data);
            return bmp;
        }

        public void ExportImage(string filename)
        {
            ImageFormat format = ImageFormat.Png;
            // The extension picks the format regardless of case, e.g. "a.JPG" gives JPEG; any
            // other extension, or none, is saved as PNG.
            string ext = Path.GetExtension(filename).ToLowerInvariant();
            if (ext == ".jpg" || ext == ".jpeg")
                format = ImageFormat.Jpeg;
            else if (ext == ".bmp")
                format = ImageFormat.Bmp;
            using (Bitmap bmp = ToBitmap())
            {
                bmp.Save(filename, format);
            }
        }

        public static bool operator ==(BSImage i1, BSImage i2)
        {
            // The same reference, including both being null, counts as equal before any field is
            // read.
            if (ReferenceEquals(i1, i2))
                return true;
            if (ReferenceEquals(i1, null) || ReferenceEquals(i2, null))
                return false;
            if (i1.width != i2.width || i1.height != i2.height)
                return false;
            // The sizes already match, so all arrays have the same length and the loop compares
            // every channel of every pixel.
            for (int i = 0; i < i1.alphaData.Length; i++)
            {
                if (i1.redData[i] != i2.redData[i] || i1.greenData[i] != i2.greenData[i] || i1.blueData[i] != i2.blueData[i] || i1.alphaData[i] != i2.alphaData[i])
                    return false;
            }
            return true;
        }

        public static bool operator !=(BSImage i1, BSImage i2)
        {
            return !(i1 == i2);
        }

        public override bool Equals(object obj)
        {
            // A non-BSImage argument becomes null through as, and since this is not null the
            // comparison gives false.
            return this == obj as BSImage;
        }

        public override int GetHashCode()
        {
            // Only the size is hashed, e.g. 640x480 gives 640 ^ (480 << 16) = 31457920; images of
            // one size share a hash, so hashed collections fall back to the full pixel comparison.
            return width ^ (height << 16);
        }
    }
}
