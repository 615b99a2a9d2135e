/*
 * Image helpers built on the ASPJpeg component. The resize, watermark and crop methods each open
 * the given bytes in a new ASPJpeg object, change it, read Binary for the result and then close
 * the object. GetProductImg only builds an image URL from configured values. No state is kept
 * between calls.
 */
using System;
using ASPJPEGLib;
using Service.PublicClass.Web;

namespace Service.WebCommon
{
    public class ImageCommon
    {
        /// <summary>
        /// 压缩图片到指定长度（长和宽都不超过指定长度），如果是长和宽都小于指定长度则不压缩
        /// </summary>
        /// <param name="imgByte">图片字节</param>
        /// <param name="size">指定长度</param>
        /// <returns>压缩后字节</returns>
        public static byte[] CompressImg(byte[] imgByte, int size)
        {
            byte[] compressByte;                    // 压缩后文件内容

            ASPJpeg compress = new ASPJpeg();      // 建立压缩类
            compress.OpenBinary(imgByte);                // 打开文件

            // 如果图片宽或高超过指定值
            if (compress.OriginalWidth > size || compress.OriginalHeight > size)
            {
                // The longer side becomes size and the other keeps the ratio using integer
                // division, e.g. 1600x1200 at size 800 gives 800x600; a square image takes the
                // else branch.
                if (compress.OriginalWidth > compress.OriginalHeight)
                {
                    compress.Width = size;
                    compress.Height = compress.OriginalHeight * size / compress.OriginalWidth;
                }
                else
                {
                    compress.Height = size;
                    compress.Width = compress.OriginalWidth * size / compress.OriginalHeight;
                }

                // Binary is read before Close so the result is taken while the image is still
                // open.
                compressByte = (byte[])compress.Binary;
                compress.Close();
                return compressByte;
            }

            compress.Close();
            // Images already within size come back as the same array, not re-encoded.
            return imgByte;
        }

        /// <summary>
        /// 水印文字
        /// </summary>
        /// <param name="imgByte">图片字节</param>
        /// <param name="text">文字</param>
        /// <returns>水印后图片字节</returns>
        public static byte[] WarterMarkText(byte[] imgByte, string text)
        {
            ASPJpeg watermark = new ASPJpeg();
            watermark.OpenBinary(imgByte);

            watermark.Canvas.Font.Color = 0xFF0000;
            watermark.Canvas.Font.Family = "Arial";
            watermark.Canvas.Font.Bold = 1;
            watermark.Canvas.Font.Size = 20;
            watermark.Canvas.Font.Quality = 5;
            watermark.Canvas.Font.BkMode = "Opaque";

            // The text starts 10 pixels from the left edge and 30 pixels above the bottom.
            watermark.Canvas.Print(10, watermark.Height - 30, text);

            byte[] newImage = (byte[])watermark.Binary;
            watermark.Close();

            return newImage;
        }

        /// <summary>
        /// 水印图片
        /// </summary>
        /// <param name="imgByte">图片字节</param>
        /// <param name="imgPath">水印图片路径</param>
        /// <returns>水印后图片字节</returns>
        public static byte[] WarterMarkImg(byte[] imgByte, string imgPath)
        {
            ASPJpeg warterMark = new ASPJpeg();
            warterMark.OpenBinary(imgByte);

            ASPJpeg onTopJpeg = new ASPJpeg();
            onTopJpeg.Open(imgPath);
            // The overlay's bottom-right corner sits 10 pixels in from the image's bottom-right
            // corner, with 0.6 passed as its opacity.
            warterMark.Canvas.DrawImage(warterMark.Width - onTopJpeg.OriginalWidth - 10, warterMark.Height - onTopJpeg.OriginalHeight - 10, onTopJpeg,0.6, "&H000000");

            byte[] newImage = (byte[])warterMark.Binary;

            warterMark.Close();
            onTopJpeg.Close();

            return newImage;
        }

        public static byte[] CutImg(byte[] imgByte, int x, int y, int w, int h)
        {
            // Crop takes corner coordinates, so width and height are turned into the far corner,
            // e.g. x=10 and w=100 give tox=110.
            int tox = x + w;
            int toy = y + h;

            ASPJpeg escJpeg = new ASPJpeg();
            escJpeg.OpenBinary(imgByte);
            escJpeg.Crop(x, y, tox, toy);

            byte[] newImage = (byte[])escJpeg.Binary;

            escJpeg.Close();

            return newImage;
        }
        public static string GetProductImg(string size, string productGroupId, string fileName)
        {
            //定义返回URL
            string returnUrl = "";

            //图片上传路径
            string imgPath = ParamValue.GetParamValue("ImageSaveDirectory");

            // 产品小图（大图）上传
            if (Convert.ToInt32(size) == 0 || Convert.ToInt32(size) == 3)
            {
                // Colons in the save directory become slashes so the directory can form part of
                // the URL.
                returnUrl = ParamValue.GetParamValue("ImageSiteDomain") + imgPath.Replace(":", "/") + productGroupId + "/" + fileName;
            }
            else   //产品大图上传
            {
                returnUrl = ParamValue.GetParamValue("ImageSiteDomain") + imgPath.Replace(":", "/") + productGroupId + "/" + size + fileName;
            }

            return returnUrl;
        }
    }
}
