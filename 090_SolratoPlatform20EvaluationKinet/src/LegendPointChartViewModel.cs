/*
 * Point chart view model whose legend is built from the provider's visible curves rather than from
 * the chart's own points. It also recolors its points when the color-by setting changes. Acting as
 * an ISensorgramSettingsChangedCallback, it gets ColorByChanged, recolors each point, then raises
 * a change for Legend so the view reads it again. Alignment changes are ignored. LegendForCurves
 * builds a legend for any curve list with the same ColorByLegend, which lets an export use curves
 * other than the shown ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class LegendPointChartViewModel : EvaluationPointChartViewModel, ISensorgramSettingsChangedCallback
    {
        private readonly ColorByLegend _legend;
        private readonly IAllVisibleCurvesProvider _model;


        public LegendPointChartViewModel(ChartSettingsViewModel chartSettings, ChartCaptionViewModel captionViewModel,
                                         ISelectionModel selectionModel, IChartMenuCreator menuCreator,
                                         Func<IChartPoint, object> chartPointToSelectionCurveConverter, ColorByLegend legend, IAllVisibleCurvesProvider model)
            : base(chartSettings, captionViewModel, selectionModel, menuCreator, chartPointToSelectionCurveConverter)
        {
            _legend = legend;
            _model = model;
        }

        /// <summary>
        /// Rebuilt from the provider's current visible curves on every read and never cached, so
        /// raising a change for Legend is enough to refresh it.
        /// </summary>
        public override LegendViewModel Legend => _legend.CreateLegendItems(ShownCurves());

        private List<ICurveModel> ShownCurves()
        {
            return _model.GetAllVisibleCurves();
        }

        /// <summary>
        /// Required by the callback interface; alignment has no effect on this chart.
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
            // Cast throws InvalidCastException if any point is not an AffinityPointViewModel, so
            // this chart must hold only such points.
            foreach (AffinityPointViewModel point in Points.Cast<AffinityPointViewModel>())
            {
                point.UpdateColor();
            }

            // Raised once after all points are recolored, so the view re-reads Legend and gets a
            // freshly built one.
            RaisePropertyChanged(() => Legend);
        }

        /// <summary>
        /// This method is needed to create the legend for the chart export.
        /// The shown legend depends on the selected curves only, but this method could be used with more.
        /// </summary>
        public LegendViewModel LegendForCurves(List<ICurveModel> curves)
        {
            // Uses the given list as is; unlike Legend, it does not consult the visible-curves
            // provider.
            return _legend.CreateLegendItems(curves);
        }
    }
}
