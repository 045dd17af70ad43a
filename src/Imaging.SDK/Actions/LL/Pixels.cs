/*
 * Converts bitmaps to flat arrays of 32bpp ARGB ints and back, one int per pixel at index y *
 * width + x, so the filters can work on plain arrays. Map, MapChannels, Pad and Copy each Read the
 * source, build or change an array, then Write a new bitmap, and the source bitmap is left as it
 * was. Table and Clamp build the 256-entry lookup tables that MapChannels uses.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Imaging.SDK.Actions.LL
{
    /// <summary>
    /// Pixel access for the filters: a bitmap as an array of 32bpp ARGB values, row by row.
    /// </summary>
    internal static class Pixels
    {
        public static int[] Read(Bitmap src)
        {
            int w = src.Width, h = src.Height;
            int[] px = new int[w * h];
            BitmapData d = src.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            // Rows are copied one at a time because Stride can be wider than w * 4 bytes, so the
            // locked buffer may have padding after each row.
            for (int y = 0; y < h; y++) Marshal.Copy(d.Scan0 + y * d.Stride, px, y * w, w);
            src.UnlockBits(d);
            return px;
        }

        public static Bitmap Write(int[] px, int w, int h)
        {
            // A width or height below 1 still yields a 1x1 bitmap, left blank by the early return,
            // since a Bitmap can't have zero size.
            Bitmap dst = new Bitmap(Math.Max(1, w), Math.Max(1, h), PixelFormat.Format32bppArgb);
            if (w < 1 || h < 1) return dst;
            BitmapData d = dst.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < h; y++) Marshal.Copy(px, y * w, d.Scan0 + y * d.Stride, w);
            dst.UnlockBits(d);
            return dst;
        }

        // Jedes Pixel umrechnen
        public static Bitmap Map(Bitmap src, Func<int, int> f)
        {
            int[] px = Read(src);
            for (int i = 0; i < px.Length; i++) px[i] = f(px[i]);
            return Write(px, src.Width, src.Height);
        }

        // Farbkanäle über Tabellen umrechnen, Alpha bleibt
        public static Bitmap MapChannels(Bitmap src, byte[] r, byte[] g, byte[] b)
        {
            // Keeps the top byte (alpha) and replaces red, green and blue with the entry at their
            // value in r, g and b, so each table needs 256 entries, as Table makes.
            return Map(src, p => (int)((uint)p & 0xFF000000) | r[(p >> 16) & 255] << 16 | g[(p >> 8) & 255] << 8 | b[p & 255]);
        }

        public static byte[] Table(Func<int, double> f)
        {
            byte[] t = new byte[256];
            for (int i = 0; i < 256; i++) t[i] = Clamp(f(i));
            return t;
        }

        public static byte Clamp(double v)
        {
            // Values outside 0..255 are cut to the bounds; values inside are rounded with
            // Math.Round's default to-even rule, so 127.5 and 128.5 both give 128.
            return (byte)(v < 0 ? 0 : v > 255 ? 255 : Math.Round(v));
        }

        public static int Argb(int a, int r, int g, int b)
        {
            return a << 24 | r << 16 | g << 8 | b;
        }

        public static int Luminance(int p)
        {
            // Weighs red, green and blue by 299, 587 and 114 thousandths and truncates: pure red
            // gives 299 * 255 / 1000 = 76, and white gives 255.
            return (299 * ((p >> 16) & 255) + 587 * ((p >> 8) & 255) + 114 * (p & 255)) / 1000;
        }

        // Rand aus m wiederholten Randpixeln auf jeder Seite
        public static Bitmap Pad(Bitmap src, int m)
        {
            int[] s = Read(src);
            int w = src.Width + 2 * m, h = src.Height + 2 * m;
            int[] d = new int[w * h];
            for (int y = 0; y < h; y++)
            {
                // Rows and columns outside the source are clamped to the nearest edge: with m = 2,
                // output rows 0, 1 and 2 all read source row 0.
                int sy = Math.Min(src.Height - 1, Math.Max(0, y - m));
                for (int x = 0; x < w; x++) d[y * w + x] = s[sy * src.Width + Math.Min(src.Width - 1, Math.Max(0, x - m))];
            }
            return Write(d, w, h);
        }

        // Ausschnitt kopieren; Bereiche außerhalb der Quelle bleiben transparent
        public static Bitmap Copy(Bitmap src, Rectangle area)
        {
            int[] s = Read(src);
            int[] d = new int[Math.Max(0, area.Width) * Math.Max(0, area.Height)];
            for (int y = 0; y < area.Height; y++)
            {
                int sy = y + area.Y;
                if (sy < 0 || sy >= src.Height) continue;
                for (int x = 0; x < area.Width; x++)
                {
                    int sx = x + area.X;
                    // Pixels outside the source stay 0, which is fully transparent black.
                    if (sx >= 0 && sx < src.Width) d[y * area.Width + x] = s[sy * src.Width + sx];
                }
            }
            return Write(d, area.Width, area.Height);
        }
    }
}
