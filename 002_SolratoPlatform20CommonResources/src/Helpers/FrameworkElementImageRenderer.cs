using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Size = System.Windows.Size;

namespace Solrato.Platform20.Common.Resources.Helpers
{
    /// <summary>
    /// Renders a framework element to a bitmap or to an EMF. The EMF holds the rendered bitmap,
    /// not vector drawing commands.
    /// </summary>
    public static class FrameworkElementImageRenderer
    {
        /// <summary>
        /// An element that is not shown on screen is laid out at the given size first; a shown one
        /// keeps its layout and is scaled to the size.
        /// </summary>
        public static BitmapSource RenderAsBitmap(FrameworkElement element, Brush background, Size size)
        {
            if (PresentationSource.FromVisual(element) == null)
            {
                element.Measure(size);
                element.Arrange(new Rect(size));
            }

            element.UpdateLayout();

            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                var area = new Rect(size);
                context.DrawRectangle(background, null, area);
                context.DrawRectangle(new VisualBrush(element)
                {
                    Viewbox = new Rect(0, 0, element.ActualWidth, element.ActualHeight),
                    ViewboxUnits = BrushMappingMode.Absolute
                }, null, area);
            }

            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// The returned stream is positioned at its start; the caller disposes it.
        /// </summary>
        public static Stream RenderAsEmf(FrameworkElement element, Size size)
        {
            var stream = new MemoryStream();
            RenderAsEmf(element, size, stream);
            stream.Position = 0;
            return stream;
        }

        public static void RenderAsEmf(FrameworkElement element, Size size, Stream stream)
        {
            var png = new MemoryStream();
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(RenderAsBitmap(element, Brushes.White, size)));
            encoder.Save(png);

            using (var image = System.Drawing.Image.FromStream(png))
            using (var reference = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1)))
            {
                var hdc = reference.GetHdc();
                var bounds = new System.Drawing.RectangleF(0, 0, image.Width, image.Height);
                using (var metafile = new Metafile(stream, hdc, bounds, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual))
                using (var graphics = System.Drawing.Graphics.FromImage(metafile))
                {
                    graphics.DrawImage(image, bounds);
                }

                reference.ReleaseHdc(hdc);
            }
        }
    }
}
