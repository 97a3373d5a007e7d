/*
 * Declares the sensorgram side of epitope binning. It exposes the chart, the marker-assignment,
 * injection, boundary and alignment models, and the selectable curves. Its operations load or
 * update curves, compute a response or blocking info per curve, apply a template entity, and reset
 * to default boundaries. Several operations are notifications for callers to invoke after
 * injection assignments or curve filtering change.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
    public interface IEpitopeBinningSensorgramModel
    {
        SensorgramChartModel SensorgramChartModel { get; }
        CurveMarkerAssignmentModel CurveMarkerAssignmentModel { get; }
        EpitopeBinningAssignableInjectionsModel AssignableInjections { get; }
        IGxPFeature GxPFeature { get; }
        void SetCurves(IEnumerable<ICurveModel> curves);
        void UpdateCurves(IEnumerable<ICurveModel> curves);
        /// <summary>
        /// The supplied action travels with the curves, so the implementation decides when and
        /// whether the alignment update runs relative to storing them.
        /// </summary>
        void SetAlignmentCurvesAndUpdateAlignment(IEnumerable<ICurveModel> curves, Action alignmentUpdateAction);
        SelectableCurves Curves { get; }
        double CalculateResponse(ICurveModel curve);
        /// <summary>
        /// Unlike CalculateResponse, which gives a single double, this returns a structured
        /// blocking result for the curve.
        /// </summary>
        EpitopeBinningBlockResponse CalculateBlockingInfo(ICurveModel curve);
        void UpdateGroups();
        EpitopeBinningBoundaryModel EpitopeBinningBoundaryModel { get; }
        void ApplyTemplateGroupsEntity(EpitopeBinningSensorgramEntity entity);
        void InitiateToDefaultBoundaries(EpitopeBinningAssignableInjectionsModel injectionModel);
        void DeselectAllSensorgramChartCurves();
        void UpdateAfterInjectionAssignmentChanged();
        void UpdateAtFilteredCurvesChanged();
        EpitopeBinningAlignmentsModel AlignmentsModel { get; }
    }
}
