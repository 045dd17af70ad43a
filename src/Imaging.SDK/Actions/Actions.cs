using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Imaging.SDK.Actions.LL;

namespace Imaging.SDK.Actions
{
    /// <summary>
    /// Landscape keeps Width and derives the height, Portrait keeps Height and derives the width,
    /// Free takes both.
    /// </summary>
    public enum AspectRatio
    {
        Landscape,
        Portrait,
        Free
    }

    public enum CenterModes
    {
        Off,
        Center
    }

    // Größe ändern
    public class Resize
    {
        private int _width;
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        private int _height;
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        private AspectRatio _aspectratio = AspectRatio.Free;
        public AspectRatio AspectRatio
        {
            get { return _aspectratio; }
            set { _aspectratio = value; }
        }

        private InterpolationMode _interpolationmode = InterpolationMode.HighQualityBicubic;
        public InterpolationMode InterpolationMode
        {
            get { return _interpolationmode; }
            set { _interpolationmode = value; }
        }

        public Bitmap DoAction(Bitmap img)
        {
            int w = _width, h = _height;
            if (_aspectratio == AspectRatio.Landscape) h = (int)Math.Round((double)img.Height * w / img.Width);
            if (_aspectratio == AspectRatio.Portrait) w = (int)Math.Round((double)img.Width * h / img.Height);
            Bitmap result = new Bitmap(Math.Max(1, w), Math.Max(1, h), PixelFormat.Format32bppArgb);
            // The image is drawn with its edge pixels repeated in a margin that lies outside the
            // result, so that no mode fades the border into transparency; the filter widens as
            // the image shrinks, and so does the margin.
            int m = (int)Math.Ceiling(Math.Max(1.0, Math.Max((double)img.Width / result.Width, (double)img.Height / result.Height))) + 2;
            float sx = (float)result.Width / img.Width, sy = (float)result.Height / img.Height;
            using (Bitmap padded = Pixels.Pad(img, m))
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = _interpolationmode;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(padded, new RectangleF(-m * sx, -m * sy, padded.Width * sx, padded.Height * sy));
            }
            return result;
        }
    }

    // Zuschneiden
    public class Crop
    {
        private int _left;
        public int Left
        {
            get { return _left; }
            set { _left = value; }
        }

        private int _top;
        public int Top
        {
            get { return _top; }
            set { _top = value; }
        }

        private int _width;
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        private int _height;
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public Rectangle CropArea
        {
            get { return new Rectangle(_left, _top, _width, _height); }
            set { _left = value.X; _top = value.Y; _width = value.Width; _height = value.Height; }
        }

        // Center nimmt Width x Height aus der Mitte
        private CenterModes _centermode = CenterModes.Off;
        public CenterModes CenterMode
        {
            get { return _centermode; }
            set { _centermode = value; }
        }

        public Bitmap DoAction(Bitmap img)
        {
            Rectangle area = CropArea;
            if (_centermode == CenterModes.Center)
            {
                area.X = (img.Width - _width) / 2;
                area.Y = (img.Height - _height) / 2;
            }
            return Pixels.Copy(img, area);
        }
    }
}
