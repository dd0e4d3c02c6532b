/*
 * Holds an ARGB colour as four unclamped ints, so intermediate results may go below 0 or above 255
 * until Cut clamps them. It packs and unpacks the 32-bit ARGB layout with the masks. Its
 * arithmetic operators clamp their results, while Blend does not.
 */
using System;

namespace RedshiftCS
{
    // this color class allows eg. alpha amounts above 255 and negative values

    public class Color32 : ICloneable
    {
        public int r = 0;
        public int g = 0;
        public int b = 0;
        public int a = 255;

        /// <summary>
        /// Byte positions in a packed ARGB int: alpha in the top byte, then red, green, blue.
        /// </summary>
        private const int ALPHAMASK = unchecked((int)0xFF000000);
        private const int REDMASK = 0x00FF0000;
        private const int GREENMASK = 0x0000FF00;
        private const int BLUEMASK = 0x000000FF;
        

        public Color32()
        {
        }

        public Color32(Color32 col)
        {
            this.a = col.a;
            this.r = col.r;
            this.g = col.g;
            this.b = col.b;
        }

        public Color32(int argb)
        {
            // The shift sign-extends for alphas of 128 and above, so masking with 0xFF is needed:
            // 0x80FF0000 yields a = 128, r = 255.
            a = (argb >> 24) & 0xFF;
            r = (argb & REDMASK) >> 16;
            g = (argb & GREENMASK) >> 8;
            b = argb & BLUEMASK;
        }

        /// <summary>
        /// Argument order is alpha first, which the operators below rely on.
        /// </summary>
        public Color32(int A, int R, int G, int B)
        {
            this.r = R;
            this.g = G;
            this.b = B;
            this.a = A;
        }

        public Color32(int R, int G, int B)
        {
            this.r = R;
            this.g = G;
            this.b = B;
            this.a = 0xFF;
        }

        /// <summary>
        /// Each component lands in its own byte only when it is within 0..255; call Cut first on
        /// out-of-range colours.
        /// </summary>
        public int ARGB
        {
            get { return (a << 24) | (r << 16) | (g << 8) | b; }
        }

        public void Set(Color32 c)
        {
            if (c != null)
            {
                r = c.r;
                g = c.g;
                b = c.b;
                a = c.a;
            }
        }

        public object Clone()
        {
            return new Color32(this);
        }

        public override string ToString()
        {
            // The packed value is printed as a signed int, so opaque colours print negative:
            // opaque black gives "c-16777216".
            return ("c" + this.ARGB.ToString());
        }

        /// <summary>
        /// Clamps every component, alpha included, into 0..255.
        /// </summary>
        public void Cut()
        {
            r = Math.Min(0xFF, Math.Max(r, 0));
            g = Math.Min(0xFF, Math.Max(g, 0));
            b = Math.Min(0xFF, Math.Max(b, 0));
            a = Math.Min(0xFF, Math.Max(a, 0));
        }

        /// <summary>
        /// blend = 1 yields c1 and 0 yields c2; with 0.25, reds of 200 and 100 give 50 + 75 = 125.
        /// Results are truncated and not clamped.
        /// </summary>
        public static Color32 Blend(Color32 c1, Color32 c2, float blend)
        {
            float f1 = 1.0f - blend;
            return new Color32((int)(c1.a * blend + f1 * c2.a), (int)(c1.r * blend + f1 * c2.r), (int)(c1.g * blend + f1 * c2.g), (int)(c1.b * blend + f1 * c2.b));
        }

        public static Color32 operator +(Color32 c1, Color32 c2)
        {
            // Sums saturate at the ends, e.g. red 200 + 100 clamps to 255.
            Color32 c = new Color32(c1.a + c2.a, c1.r + c2.r, c1.g + c2.g, c1.b + c2.b);
            c.Cut();
            return c;
        }

        public static Color32 operator -(Color32 c1, Color32 c2)
        {
            Color32 c = new Color32(c1.a - c2.a, c1.r - c2.r, c1.g - c2.g, c1.b - c2.b);
            c.Cut();
            return c;
        }

        public static Color32 operator *(Color32 c1, Color32 c2)
        {
            // Multiplies on a 0..255 scale: 255 leaves the other value unchanged, while 128 * 128
            // / 255 gives 64.
            Color32 c = new Color32((c1.a * c2.a) / 0xFF, (c1.r * c2.r) / 0xFF, (c1.g * c2.g) / 0xFF, (c1.b * c2.b) / 0xFF);
            c.Cut();
            return c;
        }
    }
}
