/*
 * Builds the positive-control records used for expected Rmax calculation from the evaluation
 * curves. It keeps included curves that come from analysis steps and that the marker model does
 * not globally exclude. For each remaining curve it takes the first "Analyte binding late" report
 * point that has an injection. The curve is kept only if that injection resolves to a positive
 * control and the point carries a relative response. The injection's concentration is converted to
 * molar using the curve's concentration unit and the injection's molecular weight.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Factories {
    using System.Collections.Generic;
    using System.Linq;
    using EvaluationManagement.Common;
    using DataStructures;
    using EvaluationManagement.CurveLogic;
    using EvaluationManagement.DataModels;
    using EvaluationManagement.Item.DataProviders;
    using EvaluationManagement.Marker.Model;
    using Interfaces;
    
    internal sealed class PositiveControlDataFactory : IPositiveControlDataFactory {
        private readonly IEvaluationCurveProvider _curveProvider;
        private readonly MarkerModel _markerModel;
        
        /// <summary>
        /// Both dependencies are only stored here; Create queries them on every call, so each
        /// result reflects the curves and exclusions current at that moment.
        /// </summary>
        public PositiveControlDataFactory(IEvaluationCurveProvider curveProvider, MarkerModel markerModel) {
            this._curveProvider = curveProvider;
            this._markerModel = markerModel;
        }
        
        /// <summary>
        /// A curve qualifies only when it is included, its step purpose is analysis, and it
        /// is not globally excluded.
        /// </summary>
        public IReadOnlyCollection<PositiveControlData> Create() {
            // FirstOrDefault yields null when a curve has no matching point, and the
            // null-conditional check below then drops that curve instead of throwing; only the
            // first matching point per curve is used. GetValueOrDefault at the end cannot fall
            // back to zero, because responses without a value are filtered out just before. ToList
            // returns a materialized snapshot rather than a deferred query.
            return this._curveProvider.IncludedCurves
                .Where(c =>
                    (c.CurveOrigin.AnalysisStepPurpose == CycleDataModel.StepPurposeDataModelType.Analysis)
                    && !this._markerModel.IsCurveGloballyExcluded(c.CurveKey))
                .Select(c => new {
                    Curve = c,
                    ReportPoint = c.ReportPoints.FirstOrDefault(
                        r => r.HasInjection && string.Equals(r.ReportPointDataModelKey.ReportPointType, "Analyte binding late")),
                })
                .Where(p =>
                    p.ReportPoint?.InjectionModel != null
                    && p.ReportPoint.InjectionModel.ControlTypeFromTypePatternPreferSubInjectionA() == ControlDataModelType.PositiveControl)
                .Select(p => new {
                    p.Curve.CurveKey,
                    p.Curve.CurveOrigin,
                    Solution = p.ReportPoint.InjectionModel.SolutionFromTypePatternPreferSubInjectionA(),
                    Concentration = p.ReportPoint.InjectionModel.ConcentrationFromTypePatternPreferSubInjectionA(),
                    ConcentrationUnit = p.Curve.ConcentrationUnitDataModel,
                    MolecularWeight = p.ReportPoint.InjectionModel.MolecularWeightFromTypePatternPreferSubInjectionA(),
                    p.ReportPoint.RelativeResponse,
                })
                .Where(p => p.RelativeResponse.HasValue)
                .Select(p => new PositiveControlData(
                    p.CurveKey,
                    p.CurveOrigin.RunId,
                    p.CurveOrigin.CycleNumber,
                    p.CurveOrigin.FlowChannel,
                    p.CurveOrigin.FlowCell,
                    p.CurveOrigin.SensorgramType,
                    p.Solution,
                    ConcentrationUnitConverter.ConvertToMolar(p.Concentration, p.ConcentrationUnit, p.MolecularWeight),
                    p.MolecularWeight,
                    p.RelativeResponse.GetValueOrDefault()))
                .ToList();
        }
    }
}
