// Stand-in for Persits AspJpeg (a commercial COM component): what ImageCommon calls, done with System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ASPJPEGLib
{
    public class ASPJpeg
    {
        public Canvas Canvas = new Canvas();
        public int OriginalWidth, OriginalHeight;
        // the size the image is written at
        public int Width, Height;

        public object Binary
        {
            get
            {
                MemoryStream stream = new MemoryStream();
                new Bitmap(Canvas.Image, Width, Height).Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        public void Open(string path)
        {
            OpenBinary(File.ReadAllBytes(path));
        }

        public void OpenBinary(byte[] bytes)
        {
            Canvas.Image = new Bitmap(Image.FromStream(new MemoryStream(bytes)));
            Width = OriginalWidth = Canvas.Image.Width;
            Height = OriginalHeight = Canvas.Image.Height;
        }

        public void Crop(int x0, int y0, int x1, int y1)
        {
            Canvas.Image = Canvas.Image.Clone(new Rectangle(x0, y0, x1 - x0, y1 - y0), Canvas.Image.PixelFormat);
            Width = x1 - x0;
            Height = y1 - y0;
        }

        public void Close()
        {
            Canvas.Image.Dispose();
        }
    }

    public class Canvas
    {
        public Font Font = new Font();
        internal Bitmap Image;

        public void Print(int x, int y, string text)
        {
            Graphics graphics = Graphics.FromImage(Image);
            // Font.Quality is never read, so text gets the default Graphics rendering, whereas
            // AspJpeg uses Quality to choose text antialiasing.
            System.Drawing.Font font = new System.Drawing.Font(Font.Family, Font.Size, Font.Bold != 0 ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
            if (Font.BkMode == "Opaque")
            {
                graphics.FillRectangle(Brushes.White, new RectangleF(new PointF(x, y), graphics.MeasureString(text, font)));
            }
            graphics.DrawString(text, font, new SolidBrush(Color.FromArgb(255, Color.FromArgb(Font.Color))), x, y);
            graphics.Dispose();
        }

        // transparentColor: "&HRRGGBB"
        public void DrawImage(int x, int y, ASPJpeg image, double opacity, string transparentColor)
        {
            Color key = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(transparentColor.Substring(2), 16)));
            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorKey(key, key);
            attributes.SetColorMatrix(new ColorMatrix { Matrix33 = (float)opacity });
            Bitmap top = image.Canvas.Image;
            Graphics graphics = Graphics.FromImage(Image);
            graphics.DrawImage(top, new Rectangle(x, y, top.Width, top.Height), 0, 0, top.Width, top.Height, GraphicsUnit.Pixel, attributes);
            graphics.Dispose();
        }
    }

    public class Font
    {
        // Color: 0xRRGGBB; BkMode "Opaque" puts the text on a filled background
        public int Color, Bold, Size, Quality;
        public string Family, BkMode;
    }
}
