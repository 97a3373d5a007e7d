using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.Views;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    /// <summary>
    /// Renders report images as streams. Every request is marshalled through the UI dispatcher
    /// because the settings and WPF views belong to that thread.
    /// </summary>
    public class ReportToolImageCreator : IReportToolImageCreator
    {
        private readonly ReportToolSettingsViewModel _settings;
        private readonly Dispatcher _dispatcher;

        public ReportToolImageCreator(ReportToolSettingsViewModel settings, Dispatcher dispatcher)
        {
            _settings = settings;
            _dispatcher = dispatcher;
        }

        public Stream CreateThumbnail(int width, int height, string itemName, int groupIndex)
        {
            // Dispatcher.Invoke blocks the calling thread until the UI thread has run the
            // delegate; it returns object, hence the cast.
            return (Stream) _dispatcher.Invoke(DispatcherPriority.Normal, (Func<Stream>) (() =>
            {
                var item = FindItem(itemName);
                return CopySaveThumbnailImages.SerializeImage(item.ThumbnailImageViewModel(groupIndex), width, height);
            }));
        }

        public Stream CreateChart(int width, int height, string itemName, int groupIndex, int chartIndex, bool isOnOffRateChart, bool isKdChart)
        {
            return InvokeWithDispatcher(() =>
            {
                var item = FindItem(itemName);
                // The chart is chosen by group index, chart index and the two chart-kind flags,
                // and is rendered at the requested size.
                return CopySaveThumbnailImages.SerializeImage(item.ChartViewModel(groupIndex, chartIndex, isOnOffRateChart, isKdChart), width, height);
            });
        }

        public Stream CreateLegend(int width, int height, string itemName, int groupIndex, int chartIndex,
            bool isOnOffRateChart, bool isKdChart)
        {
            return InvokeWithDispatcher(() =>
            {
                var item = FindItem(itemName);
                // LegendViewModel receives the requested width and returns the legend view
                // together with a size value, which is passed as the third argument to
                // SerializeImage.
                var (legend, realWidth) = item.LegendViewModel(width, groupIndex, chartIndex, isOnOffRateChart, isKdChart);
                return CopySaveThumbnailImages.SerializeImage(legend, width, realWidth);
            });
        }

        /// <summary>
        /// A new PointView is created on the UI thread and serialized on a transparent background
        /// without an explicit size.
        /// </summary>
        public Stream CreateShapeImage(ChartPointShape shape, Color color)
        {
            return InvokeWithDispatcher(() => CopySaveThumbnailImages.SerializeImage(
                new PointView()
                {
                    Shape = shape, 
                    Color = new SolidColorBrush(color)
                },
                new SolidColorBrush(Colors.Transparent)));
        }

        /// <summary>
        /// Renders the status indicator as a 20 by 20 QualityControlAdorner, with the status itself
        /// as its data context, on a transparent background.
        /// </summary>
        public Stream ResultStatusImage(ReportResultStatusType status)
        {
            return InvokeWithDispatcher(() => CopySaveThumbnailImages.SerializeImage(
                new QualityControlAdorner
                {
                    Width = 20,
                    Height = 20,
                    DataContext = status
                },
                new SolidColorBrush(Colors.Transparent)));
        }

        /// <summary>
        /// Looks up the evaluation item's settings by name through the settings view model.
        /// </summary>
        private ReportToolSettingItemViewModel FindItem(string itemName)
        {
            return _settings.FindEvalItemSettings(itemName);
        }
        
        /// <summary>
        /// The ReportToolSettingsViewModel lies in the UI context, but the createImages request is sent from a background thread
        /// => you have to call a sync dispatcher for example for SerializeImage
        /// </summary>
        private Stream InvokeWithDispatcher(Func<Stream> method)
        {
            return (Stream) _dispatcher.Invoke(DispatcherPriority.Normal, method);
        }
    }
}
