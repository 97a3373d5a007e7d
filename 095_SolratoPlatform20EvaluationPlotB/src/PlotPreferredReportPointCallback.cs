/*
 * Tells the plot which curves are current and which report point the left axis refers to. It draws
 * on the selectable curves, the left axis settings and the curve filter.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class PlotPreferredReportPointCallback : IPreferredReportPointCallback
    {
        private readonly SelectableCurves _curves;
        private readonly AxisSettingModel _leftAxis;
        private readonly CurveFilterModel _curveFilterModel;

        public PlotPreferredReportPointCallback(SelectableCurves curves, AxisSettingModel leftAxis, CurveFilterModel curveFilterModel)
        {
            _curves = curves;
            _leftAxis = leftAxis;
            _curveFilterModel = curveFilterModel;
        }

        /// <summary>
        /// With no selectable curves at all, the filtered curves are used; otherwise the selected
        /// curves, or all selectable curves when none is selected.
        /// </summary>
        public IEnumerable<ICurveModel> CurrentCurves()
        {
            if (!_curves.Values.Any())
            {
                return _curveFilterModel.FilteredCurves;
            }

            return _curves.Selected.Any() ? _curves.Selected : _curves.Values;
        }

        /// <summary>
        /// Returns null unless the left axis shows a report point with a response type other than
        /// absolute. The axis key is then matched against the report point keys of the filtered
        /// curves, so the key returned is the one held by a curve, or null when no filtered curve
        /// has it.
        /// </summary>
        public ReportPointDataModelKey SelectedReportPoint()
        {
            if (_leftAxis.AxisSource != AxisSource.ReportPoint)
            {
                return null;
            }

            if (_leftAxis.SelectedResponseType == ResponseType.AbsoluteResponse)
            {
                return null;
            }

            return _curveFilterModel.FilteredCurves.SelectMany(c => c.ReportPoints.Keys).FirstOrDefault(rp => rp.Equals(_leftAxis.SelectedReportPoint));
        }
    }
}
