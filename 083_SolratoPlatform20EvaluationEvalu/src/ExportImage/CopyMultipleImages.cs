/*
 * AddImage appends images to a list. CopyToClipboard draws each image at its pixel size below the
 * previous one, renders the stack into a 96-dpi bitmap and hands it to the clipboard abstraction.
 * Dispose empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    /// <summary>
    /// Collects rendered images and copies them to the clipboard as one picture, stacked from top
    /// to bottom in the order they were added.
    /// </summary>
    public sealed class CopyMultipleImages : IDisposable
    {
        private readonly ICopyMultipleImagesClipboard _clipboard;
        private readonly List<BitmapSource> _images = new List<BitmapSource>();

        public CopyMultipleImages()
            : this(new CopyMultipleImagesClipboard())
        {
        }

        public CopyMultipleImages(ICopyMultipleImagesClipboard clipboard)
        {
            _clipboard = clipboard;
        }

        public void AddImage(BitmapSource image)
        {
            _images.Add(image);
        }

        public void CopyToClipboard()
        {
            var visual = new DrawingVisual();
            var top = 0;
            using (var context = visual.RenderOpen())
            {
                foreach (var image in _images)
                {
                    // At 96 dpi one drawing unit is one pixel, so images 100 and 50 pixels high
                    // get tops 0 and 100, and top ends at 150.
                    context.DrawImage(image, new Rect(0, top, image.PixelWidth, image.PixelHeight));
                    top += image.PixelHeight;
                }
            }

            // The picture is as wide as the widest image, and Math.Max keeps each size at least
            // one pixel.
            var picture = new RenderTargetBitmap(Math.Max(1, _images.Max(i => i.PixelWidth)), Math.Max(1, top), 96, 96, PixelFormats.Pbgra32);
            picture.Render(visual);
            _clipboard.Clear();
            _clipboard.SetData(DataFormats.Bitmap, picture);
        }

        public void Dispose()
        {
            _images.Clear();
        }
    }
}
