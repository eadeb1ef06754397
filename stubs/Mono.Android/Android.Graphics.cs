// Stands in for Mono.Android's Android.Graphics (+ .Drawables, .Drawables.Shapes, .Pdf): colours are real ARGB values;
// paints, canvases, drawables and PDF pages are plain holders, since drawing is the phone's. A bitmap made from bytes
// keeps them, and is decoded (SkiaSharp) only when it is measured, scaled or compressed.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b) : this(Argb(255, r, g, b).argb) { }

        public int ToArgb() { return argb; }

        public static explicit operator int(Color color) { return color.argb; }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha & 0xff) << 24 | (red & 0xff) << 16 | (green & 0xff) << 8 | (blue & 0xff));
        }

        public static Color Rgb(int red, int green, int blue) { return Argb(255, red, green, blue); }

        // "#RRGGBB" or "#AARRGGBB".
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            var value = uint.Parse(hex, NumberStyles.HexNumber);
            if (hex.Length == 6)
                value |= 0xff000000;
            else if (hex.Length != 8)
                throw new ArgumentException("Unknown color");
            return new Color(unchecked((int)value));
        }

        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color Gray => new Color(unchecked((int)0xff888888));
        public static Color Red => new Color(unchecked((int)0xffff0000));
        public static Color Transparent => new Color(0);
        public static Color White => new Color(unchecked((int)0xffffffff));

        public override string ToString()
        {
            return "#" + argb.ToString("x8");
        }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8,
        StrikeThruText = 16,
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }
        public PaintFlags Flags { get; set; }
        public bool Dither { get; set; }

        public void SetStyle(Style style) { }
        public Shader SetShader(Shader shader) { return shader; }

        public sealed class Style : Java.Lang.Object
        {
            public static readonly Style Fill = new Style();
            public static readonly Style Stroke = new Style();
        }
    }

    public class Typeface : Java.Lang.Object { }

    public class Shader : Java.Lang.Object
    {
        public sealed class TileMode : Java.Lang.Object
        {
            public static readonly TileMode Clamp = new TileMode();
            public static readonly TileMode Mirror = new TileMode();
        }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile) { }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static readonly Mode SrcIn = new Mode();
        }
    }

    public class RectF : Java.Lang.Object { }

    public class Bitmap : Java.Lang.Object
    {
        byte[] encoded;
        SkiaSharp.SKBitmap pixels;

        internal Bitmap(string source) { Source = source; }

        internal string Source { get; }

        SkiaSharp.SKBitmap Pixels => pixels ?? (pixels = encoded == null ? null : SkiaSharp.SKBitmap.Decode(encoded));

        public int Width => Pixels?.Width ?? 0;
        public int Height => Pixels?.Height ?? 0;

        public static Bitmap CreateBitmap(int width, int height, Config config) { return new Bitmap("blank"); }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(src.Source) { pixels = src.Pixels?.Resize(new SkiaSharp.SKImageInfo(dstWidth, dstHeight), filter ? SkiaSharp.SKFilterQuality.Medium : SkiaSharp.SKFilterQuality.None) };
        }

        internal static Bitmap FromBytes(byte[] data, int offset, int length)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return new Bitmap(length + " bytes") { encoded = bytes };
        }

        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream)
        {
            if (Pixels == null)
                return false;
            using (var image = SkiaSharp.SKImage.FromBitmap(Pixels))
            using (var data = image.Encode(format == CompressFormat.Png ? SkiaSharp.SKEncodedImageFormat.Png : SkiaSharp.SKEncodedImageFormat.Jpeg, quality))
                data.SaveTo(stream);
            return true;
        }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Jpeg = new CompressFormat();
            public static readonly CompressFormat Png = new CompressFormat();
        }

        public override string ToString()
        {
            return Source;
        }
    }

    // A bitmap stands for the resource or the bytes it came from.
    public static class BitmapFactory
    {
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            return new Bitmap("resource " + res.GetResourceEntryName(id));
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return length > 0 ? Bitmap.FromBytes(data, offset, length) : null;
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap) { }
        public void DrawPaint(Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable() { }
        public ShapeDrawable(Shapes.Shape shape) { }
        public Paint Paint { get; } = new Paint();
        public void SetPadding(int left, int top, int right, int bottom) { }
    }

    public class LayerDrawable : Drawable
    {
        public LayerDrawable(Drawable[] layers) { }
        public void SetLayerInset(int index, int l, int t, int r, int b) { }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public Android.Views.GravityFlags Gravity { get; set; }
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
    }

    public class GradientDrawable : Drawable
    {
        public void SetColor(int argb) { }
        public void SetCornerRadius(float radius) { }
        public void SetShape(ShapeType shape) { }
        public void SetStroke(int width, Color color) { }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public class Shape : Java.Lang.Object { }

    public class RoundRectShape : Shape
    {
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii) { }
    }
}

namespace Android.Graphics.Pdf
{
    public class PdfDocument : Java.Lang.Object
    {
        public Page StartPage(PageInfo pageInfo) { return new Page(); }
        public void FinishPage(Page page) { }
        public void WriteTo(System.IO.Stream output) { }
        public void Close() { }

        public sealed class Page : Java.Lang.Object
        {
            public Canvas Canvas { get; } = new Canvas(null);
        }

        public sealed class PageInfo : Java.Lang.Object
        {
            public sealed class Builder : Java.Lang.Object
            {
                public Builder(int pageWidth, int pageHeight, int pageNumber) { }
                public PageInfo Create() { return new PageInfo(); }
            }
        }
    }
}
