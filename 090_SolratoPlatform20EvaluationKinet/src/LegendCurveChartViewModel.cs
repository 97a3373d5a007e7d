using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Common.JalviRo.Api;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    /// <summary>
    /// This class overrides the Legend property and the callback methods to update the colors.
    /// In contradiction to the SensorgramCurveChartViewModel we don't have callback methods to update the markers (full line/dotted line).
    /// </summary>
    public class LegendCurveChartViewModel : EvaluationCurveChartViewModel, ISensorgramSettingsChangedCallback
    {
        /// <summary>
        /// The legend is built from the visible curves of the model, not from the chart's own
        /// Curves collection, so legend and drawn curves can differ.
        /// </summary>
        private readonly ColorByLegend _legend;
        private readonly IAllVisibleCurvesProvider _model;
        private readonly IMarkerProvider _markerProvider;
        private readonly ColorByViewModel _colorByViewModel;


        public LegendCurveChartViewModel(ChartSettingsViewModel chartSettings, ChartCaptionViewModel captionViewModel,
                                         ISelectionModel selectionModel, IChartMenuCreator menuCreator,
                                         Func<IChartCurve, object> chartCurveToSelectionCurveConverter, ColorByLegend legend, IAllVisibleCurvesProvider model, ColorByViewModel colorByViewModel, IMarkerProvider markerProvider)
            : base(chartSettings, captionViewModel, selectionModel, menuCreator, chartCurveToSelectionCurveConverter)
        {
            _colorByViewModel = colorByViewModel;
            _legend = legend;
            _markerProvider = markerProvider;
            _model = model;
        }

        /// <summary>
        /// The legend is rebuilt on every read, so raising a change for Legend is enough to refresh
        /// it.
        /// </summary>
        public override LegendViewModel Legend => _legend.CreateLegendItems(ShownCurves());

        private List<ICurveModel> ShownCurves()
        {
            return _model.GetAllVisibleCurves();
        }

        /// <summary>
        /// This is required by ISensorgramSettingsChangedCallback; alignment does not affect
        /// colours or the legend here.
        /// </summary>
        public void AlignmentChanged()
        {
            // Not used here
        }

        public void ColorByChanged()
        {
            UpdateColorForCurves();
        }

        public void UpdateColorForCurves()
        {
            // Cast throws if any chart curve is not a SampleChartCurve, so only such curves may be
            // added to this chart.
            foreach (SampleChartCurve curve in Curves.Cast<SampleChartCurve>())
            {
                KinCurveViewModel.UpdateColor(curve, _markerProvider, _colorByViewModel);
            }

            // The legend is raised after all curves are recoloured, so it never shows a mix of old
            // and new colours.
            RaisePropertyChanged(() => Legend);
        }

        /// <summary>
        /// This method is needed to create the legend for the chart export.
        /// The shown legend depends on the selected curves only, but this method could be used with more.
        /// </summary>
        public LegendViewModel LegendForCurves(List<ICurveModel> curves)
        {
            return _legend.CreateLegendItems(curves);
        }
    }
}
