/*
 * Checks the Redshift image library through FarbExTests' helpers: the file format written for each
 * extension, numbered export of a collection, removal of duplicate images and the clamping
 * arithmetic of Color32.
 */
using System.IO;
using RedshiftCS;
using Xunit;

namespace FarbEx.Tests
{
    public class RedshiftTests
    {
        [Theory]
        [InlineData(".png", 0x89, 0x50, true)]
        [InlineData(".bmp", 0x42, 0x4D, true)]
        [InlineData(".jpg", 0xFF, 0xD8, false)]
        public void ExportImageWritesTheFormatOfItsExtension(string ext, byte first, byte second, bool lossless)
        {
            BSImage img = FarbExTests.Picture();
            string filename = Path.Combine(FarbExTests.NewFolder(), "picture" + ext);
            img.ExportImage(filename);
            byte[] data = File.ReadAllBytes(filename);
            // The first two bytes are the format signature: 0x89 'P' for PNG, 'BM' for BMP, FF D8
            // for JPEG; only the lossless formats load back equal under BSImage's == operator.
            Assert.Equal(new[] { first, second }, new[] { data[0], data[1] });
            Assert.Equal(lossless, img == BSImage.LoadImage(filename));
        }

        [Fact]
        public void CollectionExportNumbersOneFilePerImage()
        {
            string folder = FarbExTests.NewFolder();
            BSImage other = BSImage.CreateEmptyImage(2, 2);
            other.FillAlpha(255);
            // Files are named prefix + index + extension in collection order, here img0.png and
            // img1.png.
            new BSImageCollection(new[] { FarbExTests.Picture(), other }).Export(Path.Combine(folder, "img"), ".png");
            Assert.Equal(2, Directory.GetFiles(folder).Length);
            Assert.True(FarbExTests.Picture() == BSImage.LoadImage(Path.Combine(folder, "img0.png")));
            Assert.True(other == BSImage.LoadImage(Path.Combine(folder, "img1.png")));
        }

        [Fact]
        public void DeleteIdenticalImagesKeepsTheFirstOfEqualImages()
        {
            BSImage first = FarbExTests.Picture();
            BSImage other = FarbExTests.Picture();
            // One changed channel makes other differ from first; the third Picture equals first
            // and is the one removed, and Assert.Same checks that the survivors are the original
            // objects in their original order.
            other.BlueData[3] = 41;
            BSImageCollection images = new BSImageCollection(new[] { first, other, FarbExTests.Picture() });
            images.DeleteIdenticalImages();
            Assert.Equal(2, images.Count);
            Assert.Same(first, images[0]);
            Assert.Same(other, images[1]);
        }

        [Fact]
        public void Color32ArithmeticCutsToTheByteRange()
        {
            Color32 c1 = new Color32(200, 100, 50);
            Color32 c2 = new Color32(128, 100, 100, 100);
            // The four-argument Color32 takes alpha first and the three-argument one is opaque:
            // alpha 255+128 and red 200+100 cut to 255, blue 50-100 cuts to 0; products divide by
            // 255 and drop the fraction, 200·100/255 = 78.4 → 78; Blend weights the first colour
            // by 0.25, so red is 200·0.25 + 100·0.75 = 125 and alpha 63.75 + 96 = 159.75 → 159.
            Assert.Equal(new Color32(255, 255, 200, 150).ARGB, (c1 + c2).ARGB);
            Assert.Equal(new Color32(127, 100, 0, 0).ARGB, (c1 - c2).ARGB);
            Assert.Equal(new Color32(128, 78, 39, 19).ARGB, (c1 * c2).ARGB);
            Assert.Equal(new Color32(159, 125, 100, 87).ARGB, Color32.Blend(c1, c2, 0.25f).ARGB);
        }
    }
}
