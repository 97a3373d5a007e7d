/*
 * Builds an AlignmentsModel from a stored AlignmentsEntity by creating a list of choice models for
 * each axis. In each list, the choice whose type matches the entity's stored selection reuses that
 * stored AlignmentEntity, and the others get fresh entities of their own type. The X and Y-zero
 * lists offer NoAlignment, report point and injection; the normalize list omits NoAlignment.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public static class AlignmentsModelFactory
    {
        public static AlignmentsModel Create(AlignmentsEntity entity, IPreferredAlignments sensorgramPreferredAlignments, bool isNormalizationFeatureAvailable)
        {
            var xAxisAlignmentModels = CreateAlignmentModels(entity.SelectedXAxisAlignment, sensorgramPreferredAlignments);
            var yAxisAlignmentZeroModels = CreateAlignmentModels(entity.SelectedYAxisAlignmentZero, sensorgramPreferredAlignments);
            // Only the normalize list is built with highLevel true; the X and Y-zero choices pass
            // false.
            var yAxisAlignmentNormalizeModels = CreateNormalizeAlignmentModels(entity.SelectedYAxisAlignmentNormalize, sensorgramPreferredAlignments, true);
            return new AlignmentsModel(entity, xAxisAlignmentModels, yAxisAlignmentZeroModels,
                yAxisAlignmentNormalizeModels, sensorgramPreferredAlignments, isNormalizationFeatureAvailable);
        }


        /// <summary>
        /// The order matters: the NoAlignment choice at index 0 is what
        /// AlignmentsModel.SetDefaultIfNotSelected selects when no detail is chosen.
        /// </summary>
        public static ReadOnlyCollection<AlignmentModel> CreateAlignmentModels(AlignmentEntity selectedAlignment,
            IPreferredAlignments preferredAlignments)
        {
            return new List<AlignmentModel>
            {
                new NoAlignmentChoiceModel(AlignmentEntity(AlignmentType.NoAlignment,selectedAlignment)),
                new ReportPointAlignmentChoiceModel(AlignmentEntity(AlignmentType.ReportPointAlignment,selectedAlignment), preferredAlignments, false),
                InjectionAlignmentChoiceModel.Create(AlignmentEntity(AlignmentType.InjectionAlignment,selectedAlignment), preferredAlignments, false)
            }.AsReadOnly();
        }

        public static ReadOnlyCollection<AlignmentModel> CreateNormalizeAlignmentModels(AlignmentEntity selectedAlignment,
            IPreferredAlignments preferredAlignments, bool highLevel)
        {
            return new List<AlignmentModel>
            {
                new ReportPointAlignmentChoiceModel(AlignmentEntity(AlignmentType.ReportPointAlignment,selectedAlignment), preferredAlignments, highLevel),
                InjectionAlignmentChoiceModel.Create(AlignmentEntity(AlignmentType.InjectionAlignment,selectedAlignment), preferredAlignments, highLevel)
            }.AsReadOnly();
        }

        /// <summary>
        /// Reusing the stored instance makes the matching choice wrap the very object the entity's
        /// selection references. For example, if the stored type is InjectionAlignment, the
        /// NoAlignment and report-point choices get new entities, while the injection choice gets
        /// the stored one.
        /// </summary>
        private static AlignmentEntity AlignmentEntity(AlignmentType alignmentType, AlignmentEntity selectedAlignment)
        {
            return selectedAlignment.AlignmentType != alignmentType ? new AlignmentEntity { AlignmentType = alignmentType } : selectedAlignment;
        }

    }
}
