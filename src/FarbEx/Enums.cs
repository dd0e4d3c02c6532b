/*
 * Declares internal enums for GUI states and gray modes, each member with an explicit integer
 * value.
 */
namespace FarbEx
{
    internal enum GUIStatus
    {
        Browsing        = 0,
        Preview         = 1,
        Output          = 2,
    }

    internal enum GrayMode
    {
        Average         = 0,
        Luminance       = 1,
        Artsy           = 2,
        Desaturate      = 3,
    }
}
