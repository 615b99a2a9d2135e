/*
 * Runs ImageCommon's static helpers on images built in memory by Png and read back by Decode,
 * covering the product image URL from site settings, shrinking, cropping, and text and image
 * watermarks. Tests check sizes or a few sampled pixels against ranges, which leave room for
 * blending and encoding shifts.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Service.WebCommon;
using Xunit;

namespace Tests
{
    public class ImageCommonTests
    {
        // Mono stops reading this .config (the site's Web.config) once an HttpContext exists: read it in a new AppDomain
        [Theory]
        [InlineData("0", "http://localhost:8080/UpLoadFile/Product/42/a.jpg")]
        [InlineData("1", "http://localhost:8080/UpLoadFile/Product/42/1a.jpg")]
        public void GetProductImgUsesTheSiteSettings(string size, string url)
        {
            // The callback captures no locals: size goes in and the URL comes out through domain
            // data, since a closure would have to cross into the new domain.
            AppDomain domain = AppDomain.CreateDomain("settings", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("size", size);
            domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("url",
                ImageCommon.GetProductImg((string)AppDomain.CurrentDomain.GetData("size"), "42", "a.jpg")));
            // Size "0" keeps a.jpg and "1" gives 1a.jpg, both under the configured host and
            // UpLoadFile/Product/42.
            Assert.Equal(url, domain.GetData("url"));
        }

        [Theory]
        [InlineData(400, 200, 100, 50)]
        [InlineData(200, 400, 50, 100)]
        public void CompressImgShrinksTheLongerSideToSize(int width, int height, int newWidth, int newHeight)
        {
            // With size 100, 400x200 becomes 100x50: the longer side becomes 100 and the other
            // keeps the ratio, 200*100/400 = 50.
            Assert.Equal(new Size(newWidth, newHeight), Decode(ImageCommon.CompressImg(Png(width, height), 100)).Size);
            byte[] small = Png(100, 60);
            // A longer side not above the size returns the same array, not a re-encoded copy.
            Assert.Same(small, ImageCommon.CompressImg(small, 100));
        }

        [Fact]
        public void CutImgGivesTheRegion()
        {
            // The red 40x20 block at (20,30) matches the region passed, so the cut should be all
            // red.
            Bitmap cut = Decode(ImageCommon.CutImg(Png(100, 100, Brushes.Red, 20, 30, 40, 20), 20, 30, 40, 20));
            Assert.Equal(new Size(40, 20), cut.Size);
            // Red has green near 0, so two inner corners summing to at most 40 green show no white
            // edge from a shifted region.
            Assert.InRange(cut.GetPixel(2, 2).G + cut.GetPixel(37, 17).G, 0, 40);
        }

        [Fact]
        public void WarterMarkTextPrintsRedTextAtTheBottomLeft()
        {
            Bitmap marked = Decode(ImageCommon.WarterMarkText(Png(200, 100), "Lorda"));
            int red = 0;
            // Row 80 of 100 is near the bottom; 5 to 90 strong reds between x 10 and 99 mean text
            // is there.
            for (int x = 10; x < 100; x++)
            {
                Color pixel = marked.GetPixel(x, 80);
                red += pixel.R > 200 && pixel.G < 80 ? 1 : 0;
            }
            Assert.InRange(red, 5, 90);
            // At x 5 the row must stay near white, so the text starts to the right of it.
            Assert.True(marked.GetPixel(5, 80).G > 240);
        }

        [Fact]
        public void WarterMarkImgBlendsTheMarkAtTheBottomRightLeavingOutBlack()
        {
            string mark = Path.GetTempFileName();
            // A 40x20 white mark whose top-left 10x10 is black, the colour to be left out.
            File.WriteAllBytes(mark, Png(40, 20, Brushes.Black, 0, 0, 10, 10));
            Bitmap marked = Decode(ImageCommon.WarterMarkImg(Png(200, 100, Brushes.Blue, 0, 0, 200, 100), mark));
            // Over blue, where red is 0, white blended at opacity p gives a red of about p*255, so
            // 140 to 166 means p of about 0.55 to 0.65.
            Assert.InRange(marked.GetPixel(180, 85).R, 140, 166);
            // These points must stay blue, lying left of the mark or in its black corner.
            Assert.InRange(marked.GetPixel(155, 75).R + marked.GetPixel(145, 85).R, 0, 30);
        }

        private static Bitmap Decode(byte[] image)
        {
            return new Bitmap(new MemoryStream(image));
        }

        /// <summary>
        /// Width and height 0 fill nothing, so the defaults give plain white.
        /// </summary>
        private static byte[] Png(int width, int height, Brush brush = null, int x = 0, int y = 0, int w = 0, int h = 0)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(Color.White);
            graphics.FillRectangle(brush ?? Brushes.White, x, y, w, h);
            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }
}
