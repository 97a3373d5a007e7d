/*
 * Renders report images into streams for the report tool: item thumbnails, charts, legends,
 * point-shape swatches and result-status icons. Each public method looks up the evaluation item's
 * settings by name where it needs them. It then builds a view model or WPF element and serializes
 * it with CopySaveThumbnailImages. All of this work runs synchronously on the supplied dispatcher,
 * because WPF elements have to be created and rendered on their dispatcher's thread. Callers on
 * other threads block until the stream comes back.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.Views;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    /// <summary>
    /// Supplies the exporter descendants encapsulating the
    /// creation of image files needed by report tool.
    /// </summary>
    public class ReportToolImageCreator : IReportToolImageCreator
    {
        /// <summary>
        /// Per-item chart and thumbnail settings are looked up here by item name.
        /// </summary>
        private readonly ReportToolSettingsViewModel _settings;
        /// <summary>
        /// The thread every rendering delegate runs on.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// Constructs the creator provides image creation
        /// </summary>
        public ReportToolImageCreator(ReportToolSettingsViewModel settings, Dispatcher dispatcher)
        {
            _settings = settings;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Gets image content representing the thumbnail
        /// for an item.
        /// </summary>
        public Stream CreateThumbnail(int width, int height, string itemName, int groupIndex)
        {
            return InvokeWithDispatcher(() =>
            {
                var item = FindItem(itemName);
                var viewModel = item.ThumbnailImageViewModel(groupIndex);
                var image = CopySaveThumbnailImages.SerializeImage(viewModel, width, height);
                return image;
            });
        }

        /// <summary>
        /// Gets image content representing the chart of an item
        /// </summary>
        public Stream CreateChart(int width, int height, string itemName, int groupIndex, int chartIndex, bool isOnOffRateChart, bool isKdChart)
        {
            return InvokeWithDispatcher(() =>
            {
                var viewModel = FindItem(itemName).ChartViewModel(groupIndex, chartIndex, isOnOffRateChart, isKdChart);
                var image = CopySaveThumbnailImages.SerializeImage(viewModel, width, height);
                return image;
            });
        }

        /// <summary>
        /// Gets image content representing the chart legend of an item
        /// </summary>
        public Stream CreateLegend(int width, int height, string itemName, int groupIndex, int chartIndex, bool isOnOffRateChart, bool isKdChart)
        {
            return InvokeWithDispatcher(() =>
            {
                var item = FindItem(itemName);
                // The legend's height depends on its content. The item therefore returns that
                // height as Item2 next to the view model, and the image uses it instead of a
                // caller-supplied height.
                var viewModelAndHeight = item.LegendViewModel(width, groupIndex, chartIndex, isOnOffRateChart, isKdChart);
                var image = CopySaveThumbnailImages.SerializeImage(viewModelAndHeight.Item1, width, viewModelAndHeight.Item2);
                return image;
            });
        }

        /// <summary>
        /// Gets image content representing a shape of points
        /// </summary>
        public Stream CreateShapeImage(ChartPointShape shape, System.Windows.Media.Color color)
        {
            return InvokeWithDispatcher(() =>
            {
                var pointView = new PointView {Shape = shape, Color = new SolidColorBrush(color) };
                // This serializer overload takes a background brush instead of a size, and a
                // transparent brush leaves only the marker in the image.
                var image = CopySaveThumbnailImages.SerializeImage(pointView, new SolidColorBrush(Colors.Transparent));
                return image;
            });
        }

        /// <summary>
        /// Gets image content representing an indication icon for results
        /// </summary>
        public Stream ResultStatusImage(ReportResultStatusType status)
        {
            return InvokeWithDispatcher(() =>
            {
                // The icon has a fixed size of 20 by 20 and receives the status as its
                // DataContext.
                var adorner = new QualityControlAdorner { Width = 20, Height = 20, DataContext = status };
                var image = CopySaveThumbnailImages.SerializeImage(adorner, new SolidColorBrush(Colors.Transparent));
                return image;
            });
        }

        private ReportToolSettingItemViewModel FindItem(string itemName)
        {
            return _settings.FindEvalItemSettings(itemName);
        }

        private Stream InvokeWithDispatcher(Func<Stream> method)
        {
            // Invoke waits until the delegate has run on the dispatcher thread and returns its
            // result as object, hence the cast. An exception thrown inside the delegate reaches
            // the caller.
            return (Stream)_dispatcher.Invoke(DispatcherPriority.Normal, method);
        }
    }
}
