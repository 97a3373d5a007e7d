/*
 * Runs image serialization and result-mapper updates on a user-interface Dispatcher supplied at
 * construction, so report export code on another thread can use objects tied to that thread. The
 * rendering methods marshal the serialization call through InvokeWithDispatcher, then turn the
 * returned MemoryStream into a Base64 string; one overload also carries the rendered width and
 * height in a RenderedImageResult.
 */
using System;
using System.IO;
using System.Windows.Threading;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers
{
    internal class ReportExportServiceImageHelper : IReportExportServiceImageHelper
    {
        private readonly Dispatcher _userInterfaceDispatcher;

        public ReportExportServiceImageHelper(Dispatcher userInterfaceDispatcher)
        {
            _userInterfaceDispatcher = userInterfaceDispatcher;
        }

        public RenderedImageResult RenderImage(IImageViewModel viewModel)
        {
            // Serialization happens on the dispatcher thread; ToArray copies the whole stream
            // content regardless of its current position.
            var result = InvokeWithDispatcher<SerializedImageResult>(() => CopySaveThumbnailImages.SerializeImageWithSize(viewModel));

            return new RenderedImageResult(Convert.ToBase64String(result.ImageStream.ToArray()), result.Width, result.Height);
        }

        public string RenderImage(object viewModel, int width, int height)
        {
            var stream = InvokeWithDispatcher<MemoryStream>(() => CopySaveThumbnailImages.SerializeImage(viewModel, width, height));
            return Convert.ToBase64String(stream.ToArray());
        }

        public void UpdateResultMapper(EpitopeBinningResultMapper resultMapper, System.Collections.Generic.IEnumerable<CurveGroupModel> groups)
        {
            // Dispatcher.Invoke blocks until the update has finished on the UI thread, so callers
            // see the updated results when it returns.
            _userInterfaceDispatcher.Invoke(() => resultMapper.UpdateResults(groups, false));
        }

        public void UpdateResultMapper(EpitopeBinningResultMapper resultMapper)
        {
            _userInterfaceDispatcher.Invoke(new Action(resultMapper.UpdateResults));
        }

        /// <summary>
        /// Runs the delegate synchronously at Normal priority and casts its object result; a
        /// mismatched T raises InvalidCastException here.
        /// </summary>
        private T InvokeWithDispatcher<T>(Func<object> method)
        {
            return (T)_userInterfaceDispatcher.Invoke(DispatcherPriority.Normal, method);
        }
    }
    
    public class RenderedImageResult
    {
        public RenderedImageResult(string imageBase64, int width, int height)
        {
            ImageBase64 = imageBase64;
            Width = width;
            Height = height;
        }

        public string ImageBase64 { get; }
        public int Width { get; }
        public int Height { get; }
    }
}
