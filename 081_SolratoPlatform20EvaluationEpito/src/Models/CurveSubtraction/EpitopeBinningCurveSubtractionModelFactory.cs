/*
 * Assembles an EpitopeBinningCurveSubtractionModel from a stored epitope binning entity and the
 * evaluation services. The public method builds the epitope-binning pieces: a blank injection
 * provider from the entity's blank injection, an empty remove-ranges set and the alignment curve
 * factory. The private overload passes these, together with the services, to the shared
 * CurveSubtractionModelFactory. The same BlankInjectionProvider instance is given both to the
 * shared factory as the blank source and to the BlankInjectionSelectionModel, which is how
 * selection changes reach the subtraction.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction
{
    public static class EpitopeBinningCurveSubtractionModelFactory
    {
        public static EpitopeBinningCurveSubtractionModel CreateCurveSubtractionModel(
            IEvaluationCurveProvider curveProvider,
            ICycleSubtractionDataProvider cycleSubtractionDataProvider,
            EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider,
            IReportPointGenerator reportPointGenerator,
            IDespiker despiker,
            EpitopeBinningEntity epitopeBinningEntity,
            MarkerModel markerModel,
            AlignmentsModel alignmentsModel)
        {
            // BlankInjectionModel.Create throws ArgumentNullException when the blank injection is
            // null, so the curve subtraction entity must hold one before this runs; a null
            // EpitopeBinningCurveSubtractionEntity fails at the property access.
            var blankInjectionProvider = new BlankInjectionProvider(
                BlankInjectionModel.Create(epitopeBinningEntity.EpitopeBinningCurveSubtractionEntity.BlankInjection));
            // Remove ranges start empty on every call and are not read from the entity.
            var removeRangesCollectionModel = CreateEmptyRemoveRangesCollectionModel();
            var alignmentCurveModelFactory = new EpitopeBinningAlignmentCurveModelFactory();

            return CreateCurveSubtractionModel(
                curveProvider,
                cycleSubtractionDataProvider,
                reportPointGenerator,
                despiker,
                markerModel,
                injectionAssignmentsProvider,
                blankInjectionProvider,
                alignmentsModel,
                alignmentCurveModelFactory,
                removeRangesCollectionModel,
                epitopeBinningEntity.EpitopeBinningCurveSubtractionEntity);
        }

        /// <summary>
        /// The set is backed by a new entity whose Items list is empty but not null.
        /// </summary>
        private static RemoveRangesCurveSetModel CreateEmptyRemoveRangesCollectionModel()
        {
            return new RemoveRangesCurveSetModel(
                new RemoveRangesCurveSetEntity
                {
                    Items = new System.Collections.Generic.List<RemoveRangesCurveEntity>()
                });
        }

        /// <summary>
        /// markerModel supplies two arguments, its CurveRelationships and the marker model itself,
        /// and the stored CurveSubtraction sub-entity goes to the shared factory along with them.
        /// </summary>
        private static EpitopeBinningCurveSubtractionModel CreateCurveSubtractionModel(
            IEvaluationCurveProvider curveProvider,
            ICycleSubtractionDataProvider cycleSubtractionDataProvider,
            IReportPointGenerator reportPointGenerator,
            IDespiker despiker,
            MarkerModel markerModel,
            EpitopeBinningInjectionAssignmentsProvider epitopeBinningInjectionAssignmentsProvider,
            BlankInjectionProvider blankInjectionProvider,
            AlignmentsModel alignmentsModel,
            IAlignmentCurveModelFactory alignmentCurveModelFactory,
            RemoveRangesCurveSetModel removeRangesCollectionModel,
            EpitopeBinningCurveSubtractionEntity epitopeBinningCurveSubtractionEntity)
        {
            // Zeroing is fixed to CurveNormalizationZeroMode.SeparateZero for epitope binning rather than
            // read from the entity.
            var curveSubtractionModel = CurveSubtractionModelFactory.CreateCurveSubtractionModel(
                curveProvider,
                cycleSubtractionDataProvider,
                reportPointGenerator,
                despiker,
                markerModel.CurveRelationships,
                markerModel,
                blankInjectionProvider,
                alignmentsModel,
                alignmentCurveModelFactory,
                CurveNormalizationZeroMode.SeparateZero,
                removeRangesCollectionModel,
                epitopeBinningCurveSubtractionEntity.CurveSubtraction);

            // The selection model reads candidates from the injection assignments provider and
            // writes through blankInjectionProvider, the same object passed to the shared factory
            // above.
            var blankInjectionSelectionModel = new BlankInjectionSelectionModel(blankInjectionProvider, epitopeBinningInjectionAssignmentsProvider);

            return new EpitopeBinningCurveSubtractionModel(curveSubtractionModel, blankInjectionSelectionModel);
        }
    }
}
