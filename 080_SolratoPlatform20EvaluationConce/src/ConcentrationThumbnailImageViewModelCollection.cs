/*
 * Supplies the images for exporting concentration thumbnails. Each enumeration builds fresh image
 * view models from the current thumbnail groups. It rescales them together with their own scaler
 * and appends one legend item at the end. Count is the number of groups plus one legend, and it is
 * taken once at construction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public sealed class ConcentrationThumbnailImageViewModelCollection : IImageViewModelCollection
    {
        private readonly ThumbnailChartSize _chartSize;
        private readonly ConcentrationThumbnailGroups _groupselection;
        private readonly ConcentrationColorMap _colorMap;
        private readonly IMarkersGuiState _guiState;
        private readonly ConcentrationModel _model;
        private readonly ConcentrationTooltip _curveTooltip;

        /// <summary>
        /// Matches the single legend item that CreateLegendItems yields on either branch.
        /// </summary>
        private const int LegendCount = 1;

        internal ConcentrationThumbnailImageViewModelCollection(
            ThumbnailChartSize chartSize,
            ConcentrationThumbnailGroups groupselection,
            ConcentrationColorMap colorMap,
            IMarkersGuiState guiState,
            ConcentrationModel model)
        {
            _chartSize = chartSize;
            _groupselection = groupselection;
            _colorMap = colorMap;
            _guiState = guiState;
            _model = model;
            _curveTooltip = ConcentrationTooltip.Create(_model.CurveTooltipInjectionDataProvider);

            // This value is fixed here. For example, 3 groups give a Count of 4, even if the
            // groups change before enumeration.
            Count = _groupselection.ConcentrationGroups.Count() + LegendCount;
        }

        public int Count { get; }

        public IEnumerator<IImageViewModel> GetEnumerator()
        {
            // The log-scale flags are read on each enumeration, so they follow the current chart
            // settings.
            var isCalibrationLogarithmic = _model.CalibrationChart.Settings.XAxisScale.IsLogarithmic;
            var isSampleLogarithmic = _model.SampleChart.Settings.XAxisScale.IsLogarithmic;
            // Every group becomes an image, selected or not, and its selection state is carried in
            // ShowInExport.
            var exportThumbnails = _groupselection.ConcentrationGroups.Select(g =>
                new ConcentrationThumbnailImageViewModel(_chartSize, g.Group, _groupselection, _groupselection.IsSelected(g), _colorMap, _guiState, isCalibrationLogarithmic, isSampleLogarithmic, _curveTooltip, _model, _model)).ToList();
            // A new scaler rescales the export copies only among themselves.
            var thumbnailScaler = new ConcentrationThumbnailScaler(_model.ThumbnailSettingsModel);
            thumbnailScaler.RescaleBothAxes(exportThumbnails);
            // The thumbnails come first and the legend comes last.
            return exportThumbnails.Concat<IImageViewModel>(CreateLegendItems()).GetEnumerator();
        }

        private IEnumerable<IImageViewModel> CreateLegendItems()
        {
            // Trend curves use the trend legend, and every other curve type uses the calibration
            // curve legend.
            if (_model.CalibrationCurveType == CalibrationCurveType.Trends)
            {
                yield return new ExportLegendViewModel
                {
                    LegendItems = new TrendCurveLegend(_colorMap).CreateLegendItems(GroupsToExport().Select(g => g.Group).ToList()),
                };
            }
            else
            {
                yield return new ExportLegendViewModel
                {
                    LegendItems = new CalibrationCurveLegend(_colorMap).CreateLegendItems(GroupsToExport().Select(g => g.Group).ToList()),
                };
            }
        }

        /// <summary>
        /// The legend covers only the selected groups when export-only-selected is set. With groups
        /// A and B where only B is selected, the legend lists just B; otherwise it lists both.
        /// </summary>
        private IEnumerable<ConcentrationThumbnailViewModel> GroupsToExport()
        {
            if (_groupselection.IsExportOnlySelected)
            {
                return _groupselection.ConcentrationGroups.Where(g => _groupselection.IsSelected(g));
            }
            return _groupselection.ConcentrationGroups;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        /// <summary>
        /// Reset and Dispose do nothing, because each GetEnumerator call returns a new enumerator
        /// over a newly built list.
        /// </summary>
        public void Reset()
        {
        }

        public void Dispose()
        {
        }
    }
}
