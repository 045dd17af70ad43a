using System;
using System.Drawing;

namespace Imaging.SDK.Actions.LL
{
    // Graustufen
    public static class _ConvertToGrayscale
    {
        public static Bitmap ConvertToGrayscale(Bitmap img)
        {
            return Pixels.Map(img, p => { int l = Pixels.Luminance(p); return (int)((uint)p & 0xFF000000) | l << 16 | l << 8 | l; });
        }
    }

    // Sepia
    public static class _Sepia
    {
        public static Bitmap Sepia(Bitmap img)
        {
            return Pixels.Map(img, p =>
            {
                int r = (p >> 16) & 255, g = (p >> 8) & 255, b = p & 255;
                return Pixels.Argb((p >> 24) & 255, Pixels.Clamp(.393 * r + .769 * g + .189 * b),
                    Pixels.Clamp(.349 * r + .686 * g + .168 * b), Pixels.Clamp(.272 * r + .534 * g + .131 * b));
            });
        }
    }

    // Negativ: Farben umkehren, Alpha bleibt
    public static class _Negative
    {
        public static Bitmap Negativ(Bitmap img)
        {
            return Pixels.Map(img, p => p ^ 0x00FFFFFF);
        }
    }

    // Deckkraft: Alpha mal Prozent / 100
    public static class _AdjustOpacity
    {
        public static Bitmap AdjustOpacity(Bitmap img, int percent)
        {
            return Pixels.Map(img, p => (((p >> 24) & 255) * percent / 100) << 24 | (p & 0xFFFFFF));
        }
    }

    // Helligkeit und Kontrast (je -100 bis 100)
    public static class _BrightnessContrast
    {
        public static Bitmap BrightnessContrast(Bitmap img, int brightness, int contrast)
        {
            double f = Math.Pow((100.0 + contrast) / 100.0, 2);
            byte[] t = Pixels.Table(v => (v - 128) * f + 128 + brightness * 2.55);
            return Pixels.MapChannels(img, t, t, t);
        }
    }

    // Gamma (0.1 bis 5)
    public static class _Gamma
    {
        public static Bitmap Gamma(Bitmap img, double gamma)
        {
            byte[] t = Pixels.Table(v => 255 * Math.Pow(v / 255.0, 1 / gamma));
            return Pixels.MapChannels(img, t, t, t);
        }
    }

    // Farbstufen: je Kanal -100 bis 100 Prozent verschieben
    public static class _ColorLevels
    {
        public static Bitmap ColorLevels(Bitmap img, int red, int green, int blue)
        {
            return Pixels.MapChannels(img, Pixels.Table(v => v + red * 2.55),
                Pixels.Table(v => v + green * 2.55), Pixels.Table(v => v + blue * 2.55));
        }
    }

    // Sättigung (-100 grau bis 100 doppelt)
    public static class _Saturation
    {
        public static Bitmap Saturation(Bitmap img, int saturation)
        {
            double f = 1 + saturation / 100.0;
            return Pixels.Map(img, p =>
            {
                int l = Pixels.Luminance(p);
                return Pixels.Argb((p >> 24) & 255, Pixels.Clamp(l + (((p >> 16) & 255) - l) * f),
                    Pixels.Clamp(l + (((p >> 8) & 255) - l) * f), Pixels.Clamp(l + ((p & 255) - l) * f));
            });
        }
    }

    // Einfärben mit einer Farbe und Stärke (0 bis 100)
    public static class _Tint
    {
        public static Bitmap Tint(Bitmap img, Color color, int strength)
        {
            double s = strength / 100.0;
            return Pixels.Map(img, p =>
            {
                int l = Pixels.Luminance(p);
                return Pixels.Argb((p >> 24) & 255, Pixels.Clamp(((p >> 16) & 255) * (1 - s) + l * color.R / 255.0 * s),
                    Pixels.Clamp(((p >> 8) & 255) * (1 - s) + l * color.G / 255.0 * s), Pixels.Clamp((p & 255) * (1 - s) + l * color.B / 255.0 * s));
            });
        }
    }

    // Schwarzweiß ab einem Schwellwert, Alpha bleibt
    public static class _BlackWhite
    {
        public static Bitmap BlackWhite(Bitmap img, int threshold)
        {
            return Pixels.Map(img, p => (int)((uint)p & 0xFF000000) | (Pixels.Luminance(p) >= threshold ? 0xFFFFFF : 0));
        }
    }
}
