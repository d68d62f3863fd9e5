// Stands in for SignaturePad.Forms (Xamarin.Controls.SignaturePad.Forms), which is not served here.
// Only what the QualaVio pages use is written: a view that keeps the strokes drawn on it, Points,
// Clear, and GetImageStreamAsync, which returns a real PNG of the strokes, or null when the pad is
// blank. Nothing is drawn on screen; a host program draws with AddStroke (or DrawSample).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png,
        Jpeg
    }

    public class SignaturePadView : View
    {
        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadView), Color.Black);

        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(SignaturePadView), 2f);

        public static readonly BindableProperty ClearTextColorProperty =
            BindableProperty.Create(nameof(ClearTextColor), typeof(Color), typeof(SignaturePadView), Color.Default);

        public static readonly BindableProperty ClearFontSizeProperty =
            BindableProperty.Create(nameof(ClearFontSize), typeof(double), typeof(SignaturePadView), -1d);

        private readonly List<Point[]> strokes = new List<Point[]>();

        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        public float StrokeWidth
        {
            get { return (float)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }

        public Color ClearTextColor
        {
            get { return (Color)GetValue(ClearTextColorProperty); }
            set { SetValue(ClearTextColorProperty, value); }
        }

        public double ClearFontSize
        {
            get { return (double)GetValue(ClearFontSizeProperty); }
            set { SetValue(ClearFontSizeProperty, value); }
        }

        public bool IsBlank
        {
            get { return strokes.Count == 0; }
        }

        /// <summary>The strokes drawn, each its points in order.</summary>
        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get { return strokes.Select(s => (IEnumerable<Point>)s.ToArray()).ToList(); }
        }

        /// <summary>Every point of every stroke, with Point.Zero between two strokes; empty when blank.</summary>
        public IEnumerable<Point> Points
        {
            get
            {
                var points = new List<Point>();
                foreach (var stroke in strokes)
                {
                    if (points.Count > 0)
                    {
                        points.Add(Point.Zero);
                    }
                    points.AddRange(stroke);
                }
                return points;
            }
        }

        /// <summary>Draws one stroke through the given points (in the pad's units, 0,0 at the top left).</summary>
        public void AddStroke(IEnumerable<Point> points)
        {
            var stroke = points?.ToArray() ?? new Point[0];
            if (stroke.Length > 0)
            {
                strokes.Add(stroke);
            }
        }

        /// <summary>Draws a hand-written-looking zigzag across the pad, as a person signing would.</summary>
        public void DrawSample()
        {
            double width = PadWidth() > 0 ? PadWidth() : 300;
            double height = PadHeight() > 0 ? PadHeight() : 200;
            var first = new List<Point>();
            for (int i = 0; i <= 8; i++)
            {
                first.Add(new Point(width * (0.1 + 0.1 * i), height * (i % 2 == 0 ? 0.65 : 0.35)));
            }
            AddStroke(first);
            AddStroke(new[] { new Point(width * 0.1, height * 0.8), new Point(width * 0.9, height * 0.8) });
        }

        public void Clear()
        {
            strokes.Clear();
        }

        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format)
        {
            return GetImageStreamAsync(format, true, true);
        }

        /// <summary>
        /// The strokes as a PNG (StrokeColor on the view's background, white when none is set), or
        /// null when the pad is blank. With shouldCrop the image is the strokes' bounds plus a margin;
        /// without, the pad's size.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop, bool keepAspectRatio)
        {
            if (IsBlank)
            {
                return Task.FromResult<Stream>(null);
            }
            double pen = Math.Max(1, StrokeWidth);
            double margin = Math.Ceiling(pen);
            var all = strokes.SelectMany(s => s).ToList();
            double left = 0, top = 0;
            double right = Math.Max(PadWidth(), all.Max(p => p.X) + margin);
            double bottom = Math.Max(PadHeight(), all.Max(p => p.Y) + margin);
            if (shouldCrop)
            {
                left = all.Min(p => p.X) - margin;
                top = all.Min(p => p.Y) - margin;
                right = all.Max(p => p.X) + margin;
                bottom = all.Max(p => p.Y) + margin;
            }
            int width = Math.Max(1, (int)Math.Ceiling(right - left));
            int height = Math.Max(1, (int)Math.Ceiling(bottom - top));
            var background = BackgroundColor == Color.Default ? Color.White : BackgroundColor;
            var canvas = new PngCanvas(width, height, background);
            var ink = StrokeColor == Color.Default ? Color.Black : StrokeColor;
            int radius = Math.Max(0, (int)Math.Round((pen - 1) / 2));
            foreach (var stroke in strokes)
            {
                for (int i = 0; i < stroke.Length; i++)
                {
                    var from = stroke[i == 0 ? 0 : i - 1];
                    var to = stroke[i];
                    canvas.Line((int)Math.Round(from.X - left), (int)Math.Round(from.Y - top),
                        (int)Math.Round(to.X - left), (int)Math.Round(to.Y - top), radius, ink);
                }
            }
            return Task.FromResult<Stream>(new MemoryStream(canvas.ToPng()));
        }

        private double PadWidth()
        {
            return Width > 0 ? Width : WidthRequest;
        }

        private double PadHeight()
        {
            return Height > 0 ? Height : HeightRequest;
        }
    }
}
