/*
 * Sets up a report point adjustment model from curves. Report points are extracted from the
 * included curves and from the filtered curves, narrowed to those of one injection, and passed to
 * the adjusted-model base together with the marker model. Derived models share fixed answers: no
 * curve counts as used as a control, and adjustment is always possible.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    public abstract class ReportPointAdjustmentModelBase : AdjustedModelBase
    {
        public const int NoOfFlowCells = 2;
        public const string None = "None";
        public const string Conc0 = "Conc = 0";
        public const string Blank = "Blank";

        protected void InitializeBase(IReportPointAdjustmentCurveProvider curveProvider, CurveFilterModel curveFilterModel,
            ReportPointDataModelKey reportPointForCalculation, MarkerModel markerModel, AdjustmentResponseType adjustmentResponseType, IActiveCurveProvider activeCurveProvider)
        {
            // Both lists keep only report points whose injection type and index equal those of
            // reportPointForCalculation; when that key is null, each point is compared against
            // null.
            SetupAdjustedModelBase(null, null, markerModel,
                ExtractReportPointsFromCurves(curveFilterModel.CurvesFor(curveProvider.IncludedCurves.Select(c => c.CurveKey)), adjustmentResponseType, activeCurveProvider).Where(r =>
                        Equals(r.OriginalReportPointDataModel.InjectionModel.InjectionTypeAndIndexModel,
                            reportPointForCalculation?.InjectionTypeAndIndexModel)).ToList(),
                ExtractReportPointsFromCurves(curveFilterModel.FilteredCurves.ToList(), adjustmentResponseType, activeCurveProvider).Where(r =>
                        Equals(r.OriginalReportPointDataModel.InjectionModel.InjectionTypeAndIndexModel,
                            reportPointForCalculation?.InjectionTypeAndIndexModel)).ToList(),
                reportPointForCalculation);

            // X positions are assigned after setup, to the report point sets the base exposes.
            SetXPosition(FilteredReportPoints);
            SetXPosition(AllReportPoints);
        }

        public override bool IsAnyCurveUsedAsControl(List<ICurveModel> curveModels) => false;

        public override bool AdjustmentPossible => true;
    }
}
