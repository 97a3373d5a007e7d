/*
 * Supplies the legend for image export. It asks the dashboard chart's SensorgramChartViewModel for
 * a legend over every curve of the sensorgram's grouping model, then copies that legend's title
 * and items into a new ExportLegendViewModel.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using System.Linq;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    public sealed class ExportLegendImageViewModelCreator : IExportLegendImageViewModelCreator
    {
        private readonly SensorgramModel _sensorgramModel;
        private readonly DashboardChartViewModel _dashboardChartViewModel;

        public ExportLegendImageViewModelCreator(SensorgramModel sensorgramModel, DashboardChartViewModel dashboardChartViewModel)
        {
            _sensorgramModel = sensorgramModel;
            _dashboardChartViewModel = dashboardChartViewModel;
        }

        /// <summary>
        /// As an explicit implementation, this is callable only through
        /// IExportLegendImageViewModelCreator. It reads the chart view model at call time, so it
        /// must not run after the dashboard chart has been disposed.
        /// </summary>
        IImageViewModel IExportLegendImageViewModelCreator.CreateLegend()
        {
            var legendViewModel = _dashboardChartViewModel.SensorgramChartViewModel.LegendForCurves(_sensorgramModel.GroupingModel.Curves.ToList());
            return new ExportLegendViewModel
            {
                Title = legendViewModel.Title,
                LegendItems = legendViewModel.LegendItems
            };
        }
    }
}
