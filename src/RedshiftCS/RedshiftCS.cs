/*
 * Aliases System.Drawing's Color and Bitmap types and declares public enums for color formats,
 * blend modes and result codes, each member with an explicit value.
 */
using Color = System.Drawing.Color;
using Bitmap = System.Drawing.Bitmap;

namespace RedshiftCS
{
    #region Enums

    public enum ColorFormat
    {
        ARGB_8888       = 0,
        RGBA_8888       = 1,
        RGB_565         = 2,
        GRAY_SCALE      = 3,
    }

    public enum BlendMode
    {
        Add                 = 0,
        Multiply            = 1,
        Subtract            = 2,
        Difference          = 3,
        Linear_Interpolation = 4,
        Blend               = 5,

        Max                 = 6,
        Min                 = 7,
        Crossover           = 8,
    }

    public enum BSResult
    {
        /// <summary>
        /// Ok is zero, so a default or unset BSResult reads as Ok.
        /// </summary>
        Ok                  = 0,
        Unknown_Error       = 1,
        Incomplete          = 2,
        Invalid_Parameter   = 3,
    }
    #endregion
}
