/*
 * Turns image view models into bitmaps and then copies them to the clipboard, saves them as PNG
 * files, or returns them as PNG streams. To render a view model, it wraps it in a ContentControl,
 * lays the control out at the control's natural size and draws it on a white background through
 * FrameworkElementImageRenderer. CopyImages and SaveImages handle lists chosen by the caller. The
 * SerializeImage overloads return in-memory PNGs rewound to the start. SerializeImageWithSize also
 * reports the rendered size.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    using System;
    using System.Globalization;
    using System.IO;

    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Resources.Helpers;
    using System.Security;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    public static class CopySaveThumbnailImages
    {
        internal static void CopyImages(List<IImageViewModel> viewModelsToShow)
        {
            // An empty list returns before any clipboard work starts.
            if (!viewModelsToShow.Any())
            {
                return;
            }

            // Every bitmap is added first, and the whole set goes to the clipboard in one call
            // after the loop.
            using (var multipleImages = new CopyMultipleImages())
            {
                foreach (var viewModel in viewModelsToShow)
                {
                    multipleImages.AddImage(RenderToImage(ViewForThumbnail(viewModel), Brushes.White));
                }

                multipleImages.CopyToClipboard();
            }
        }

        internal static void SaveImages(List<IImageViewModel> viewModelsToShow, IDialogService dialogService)
        {
            string savePath;

            // If the folder dialog returns false, nothing is rendered or written.
            if (!dialogService.ShowFolderBrowserDialog(DialogFolderBrowserId.BackupFilePath, out savePath))
            {
                return;
            }

            try
            {
                var index = 1;

                // The counter's zero-padding width is the digit count of the list size. For
                // example, 12 view models give "12", which is 2 digits, so the format is "{0:D2} -
                // {1}" and the first file becomes "01 - GroupA.png".
                var digitCount = viewModelsToShow.Count.ToString(CultureInfo.CurrentCulture).Length;
                var digits = digitCount.ToString(CultureInfo.InvariantCulture);

                var nameFormatBase = "{0:D" + digits + "} - {1}";
                var defaultName = nameFormatBase + ".png";
                var additionalName = nameFormatBase + " ({2}).png";

                foreach (var viewModel in viewModelsToShow)
                {
                    var groupName = CleanFileName(viewModel.GroupName);
                    var fileName = string.Format(CultureInfo.CurrentCulture, defaultName, index, groupName);
                    var fileNameWithPath = Path.Combine(savePath, fileName);
                    var additionalFileCounter = 1;

                    // A taken name gets a suffix that starts at 1 for each view model, such as "01
                    // - GroupA (1).png" and then "(2)", until the name is free.
                    while (File.Exists(fileNameWithPath))
                    {
                        fileName = string.Format(CultureInfo.CurrentCulture, additionalName, index, groupName, additionalFileCounter);
                        fileNameWithPath = Path.Combine(savePath, fileName);
                        additionalFileCounter++;
                    }

                    SaveImage(RenderToImage(ViewForThumbnail(viewModel), Brushes.White), fileNameWithPath);
                    index++;
                }
            }
            catch (Exception exception) when (exception is SecurityException || exception is FileNotFoundException || exception is IOException || exception is UnauthorizedAccessException)
            {
                // The first listed exception stops the loop, so images not yet written are skipped
                // and files already saved stay on disk.
                dialogService.ShowMessageBoxError("Saving one or more images failed." + Environment.NewLine + exception.Message);
            }
        }

        private static FrameworkElement ViewForThumbnail(IImageViewModel dataContext)
        {
            // The control has no template of its own here, so its look comes from whatever
            // template WPF resolves for the view model's type.
            return new ContentControl {Content = dataContext};
        }

        public static IEnumerable<MemoryStream> SerializeImages(IImageViewModelCollection viewModelCollection)
        {
            if (viewModelCollection == null)
            {
                throw new ArgumentNullException(nameof(viewModelCollection));
            }

            // The collection is reset so enumeration starts at its beginning. ToList renders every
            // image now instead of lazily, and the caller owns the streams it gets back.
            viewModelCollection.Reset();
            return viewModelCollection.Select(SerializeImage).ToList();
        }

        public static MemoryStream SerializeImage(IImageViewModel viewModel) => SerializeImage(RenderToImage(ViewForThumbnail(viewModel), Brushes.White));

        public static SerializedImageResult SerializeImageWithSize(IImageViewModel viewModel)
        {
            // Arguments run left to right, so RenderToImage lays out the element before
            // ActualWidth and ActualHeight are read. Math.Round rounds halves to even, so 120.6
            // becomes 121 and 120.5 becomes 120.
            var renderedFrameworkElement = ViewForThumbnail(viewModel);
            return new SerializedImageResult(SerializeImage(RenderToImage(renderedFrameworkElement, Brushes.White)),
                                             (int)Math.Round(renderedFrameworkElement.ActualWidth),
                                             (int)Math.Round(renderedFrameworkElement.ActualHeight));
        }

        public static MemoryStream SerializeImage(object viewModel, int width, int height)
        {
            // Unlike RenderToImage, this lays out and renders at the given width and height, not
            // at the content's natural size.
            var contentControl = new ContentControl {Content = viewModel};
            contentControl.Measure(new Size(width, height));
            contentControl.Arrange(new Rect(0, 0, width, height));
            contentControl.UpdateLayout();
            contentControl.Measure(new Size(width, height));
            return SerializeImage(FrameworkElementImageRenderer.RenderAsBitmap(contentControl, Brushes.White, new Size(width, height)));
        }

        public static MemoryStream SerializeImage(FrameworkElement element, Brush backgroundColor) => SerializeImage(RenderToImage(element, backgroundColor));

        private static BitmapSource RenderToImage(FrameworkElement element, Brush backgroundColor)
        {
            // Measuring with infinite space yields the natural size, and the element is arranged
            // at exactly that. After UpdateLayout it is measured again, and that DesiredSize sets
            // the bitmap size.
            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            element.Arrange(new Rect(0, 0, element.DesiredSize.Width, element.DesiredSize.Height));
            element.UpdateLayout();
            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            return FrameworkElementImageRenderer.RenderAsBitmap(element, backgroundColor, element.DesiredSize);
        }

        private static void SaveImage(BitmapSource image, string fileNameWithPath)
        {
            // FileMode.Create overwrites an existing file, but SaveImages has already picked a
            // name that does not exist.
            using (var stream = new FileStream(fileNameWithPath, FileMode.Create))
            {
                SavePng(image, stream);
            }
        }

        private static MemoryStream SerializeImage(BitmapSource image)
        {
            var stream = new MemoryStream();
            SavePng(image, stream);
            // The stream is rewound so readers start at the PNG header, and it is not disposed
            // here.
            stream.Position = 0;
            return stream;
        }

        private static void SavePng(BitmapSource image, Stream stream)
        {
            // One non-interlaced frame holds the whole bitmap.
            var encoder = new PngBitmapEncoder
            {
                Interlace = PngInterlaceOption.Off,
                Frames = {BitmapFrame.Create(image)}
            };

            encoder.Save(stream);
        }

        /// <summary>
        /// Each invalid filename character is removed, so "A/B:C" becomes "ABC" on Windows. An
        /// empty result still yields names like "01 - .png".
        /// </summary>
        private static string CleanFileName(string fileName) => Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
    }
}
