using System.Drawing;
using RedshiftCS;

namespace FarbEx
{
    internal class Spot
    {
        public Color32 color;       // colour of the picked pixel
        public Point pos;           // the picked pixel
        public float delta;         // saturation/brightness tolerance of a local pick, 0..1
        public float targetHue;     // hue the picked region is turned to, -1 for its own colours
    }
}
