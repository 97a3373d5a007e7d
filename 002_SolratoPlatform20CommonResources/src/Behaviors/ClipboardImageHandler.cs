/*
 * Saves a rendered element to a file chosen in a save dialog, as either EMF or PNG. The dialog
 * filter is built from FileFormats, and the filter index the user picks selects the format from
 * the same list, so the two must stay in the same order. The element is either the control itself
 * or a ContentControl showing its DataContext. The size always comes from the control's actual
 * size.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.Resources.Helpers;
using Microsoft.Win32;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    internal class ImageFileHandler
    {
        private readonly FrameworkElement _control;
        private readonly bool _useOffScreenRendering;

        /// <summary>
        /// The order here defines the dialog filter order: EMF is filter 1 and PNG is filter 2.
        /// </summary>
        private static readonly ReadOnlyCollection<IFormatDescription> FileFormats = new List<IFormatDescription>
        {
            new EmfFormatDescription(),
            new PngFormatDescription(),
        }.AsReadOnly();

        internal ImageFileHandler(FrameworkElement control, bool useOffScreenRendering)
        {
            _control = control;
            _useOffScreenRendering = useOffScreenRendering;
        }

        public void SaveToFile()
        {
            var saveFileDialog = new SaveFileDialog
            {
                Filter = string.Join("|", FileFormats.Select(f => f.Filter())),
                AddExtension = true
            };

            var result = saveFileDialog.ShowDialog();
            if (result != true)
            {
                return;
            }

            var filename = saveFileDialog.FileName;
            var extension = Path.GetExtension(filename);
            // FilterIndex is 1-based. For example, 2 selects PNG.
            var format = FileFormats[saveFileDialog.FilterIndex - 1];
            // The comparison ignores case. "chart.PNG" with the PNG filter is kept as is, while
            // "chart.emf" with the PNG filter becomes "chart.emf.png".
            if (!format.Extension.ToUpperInvariant().Equals(extension.ToUpperInvariant(), StringComparison.Ordinal))
            {
                filename += format.Extension;
            }

            var element = _useOffScreenRendering
                ? new System.Windows.Controls.ContentControl { Content = _control.DataContext }
                : _control;

            // Unlike ClipboardSettings, no minimum of 1 is applied here.
            var size = new Size(_control.ActualWidth, _control.ActualHeight);

            // FileMode.Create overwrites an existing file.
            using (var stream = new FileStream(filename, FileMode.Create))
            {
                format.SaveToStream(element, size, stream);
            }
        }
    }

    internal static class FormatFilter
    {
        internal static string Filter(this IFormatDescription description)
        {
            // Invariant culture keeps the filter text independent of the current culture.
            return FormattableString.Invariant($"{description.Description}|*{description.Extension}");
        }
    }

    internal class EmfFormatDescription : IFormatDescription
    {
        public string Extension => ".emf";
        public string Description => "Emf image";

        public void SaveToStream(FrameworkElement control, Size size, System.IO.Stream stream)
        {
            FrameworkElementImageRenderer.RenderAsEmf(control, size, stream);
        }
    }

    internal class PngFormatDescription : IFormatDescription
    {
        public string Extension => ".png";
        public string Description => "Png image";

        public void SaveToStream(FrameworkElement control, Size size, System.IO.Stream stream)
        {
            var image = RenderToBitmap(control, size);
            SavePng(image, stream);
        }

        private static System.Windows.Media.Imaging.BitmapSource RenderToBitmap(FrameworkElement control, Size size)
        {
            return FrameworkElementImageRenderer.RenderAsBitmap(control, System.Windows.Media.Brushes.White, size);
        }

        private static void SavePng(System.Windows.Media.Imaging.BitmapSource image, System.IO.Stream stream)
        {
            // Writes a single non-interlaced frame.
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder
            {
                Interlace = System.Windows.Media.Imaging.PngInterlaceOption.Off,
                Frames = { System.Windows.Media.Imaging.BitmapFrame.Create(image) }
            };

            encoder.Save(stream);
        }
    }
}
