/*
 * Assembles a CurveSubtractionModel and its collaborators from one persisted
 * CurveSubtractionEntity: a blank subtraction model, optional blank settings, a cycle subtraction
 * model and a curve subtractor. The same AlignmentsModel instance goes to both the subtractor and
 * the resulting model. The same MarkerModel goes to the blank and the cycle model. The entity
 * itself is handed to the model, which then reads its mode from it and writes its mode and default
 * settings into it.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    public static class CurveSubtractionModelFactory
    {
        public static CurveSubtractionModel CreateCurveSubtractionModel(
            IEvaluationCurveProvider curveProvider,
            ICycleSubtractionDataProvider cycleSubtractionDataProvider,
            IReportPointGenerator reportPointGenerator,
            IDespiker despiker,
            ICurveRelationships curveRelationships,
            MarkerModel markerModel,
            IBlankInjectionProvider blankInjectionProvider,
            AlignmentsModel alignmentsModel,
            IAlignmentCurveModelFactory alignmentCurveModelFactory,
            CurveNormalizationZeroMode normalizationZeroMode,
            RemoveRangesCurveSetModel removeRangesCollectionModel,
            CurveSubtractionEntity curveSubtractionEntity)
        {
            var blankSubtractionModel = new BlankSubtractionModel(curveProvider, markerModel, blankInjectionProvider);
            // A null settings entity gives null here, which makes the CurveSubtractionModel
            // constructor create default settings and store them back into curveSubtractionEntity.
            var blankSubtractionSettings = curveSubtractionEntity.BlankSubtractionSettingsEntity != null
                ? new BlankSubtraction.BlankSubtractionSettings(curveSubtractionEntity.BlankSubtractionSettingsEntity)
                : null;
            // Built on the entity's own CycleSubtractionEntity, so the cycle subtraction state
            // comes from the same persisted object.
            var cycleSubtractionModel = new CycleSubtractionModel(
                cycleSubtractionDataProvider,
                markerModel, 
                curveSubtractionEntity.CycleSubtractionEntity);
            // Each factory call creates a separate CurveSubtractor with empty caches, so results
            // are never shared between models built by different calls.
            var curveSubtractor = new CurveSubtractor(
                reportPointGenerator,
                despiker,
	            alignmentsModel,
                alignmentCurveModelFactory,
	            normalizationZeroMode,
                curveRelationships);

            return new CurveSubtractionModel(
                alignmentsModel,
                removeRangesCollectionModel,
                blankSubtractionModel,
                blankSubtractionSettings,
                cycleSubtractionModel,
                curveSubtractor,
                curveSubtractionEntity);
        }
    }
}
