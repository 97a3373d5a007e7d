/*
 * Selects, in an alignment model, the injection detail equal to a template's stored injection. It
 * compares type, event, index and sub-index, and takes the first candidate that matches all four.
 * On success it sets SelectedAlignmentDetail and returns true. If no candidate matches, the model
 * is left unchanged and it returns false, and AlignmentTemplateApplier then logs the not-available
 * message.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    internal static class InjectionDetailTemplateApplier
    {
        public static bool Apply(InjectionDetailTemplateModel alignmentDetailTemplateModel, AlignmentModel alignmentModel, IEvaluationTemplateLogger logger)
        {
            if (alignmentDetailTemplateModel == null)
                throw new ArgumentNullException(nameof(alignmentDetailTemplateModel));

            if (alignmentModel == null)
                throw new ArgumentNullException(nameof(alignmentModel));

            if (logger == null)
                throw new ArgumentNullException(nameof(logger));

            // Cast throws InvalidCastException if it reaches a detail that is not an
            // InjectionDetailModel, so this list is expected to hold injection details only.
            var detailModel = FindInjectionAlignmentDetailModel(alignmentModel.AlignmentDetailModels.Cast<InjectionDetailModel>(), alignmentDetailTemplateModel);

            if (detailModel == null)
            {
                return false;
            }

            alignmentModel.SelectedAlignmentDetail = detailModel;
            return true;
        }

        private static InjectionDetailModel FindInjectionAlignmentDetailModel(System.Collections.Generic.IEnumerable<InjectionDetailModel> evaluationModelList, InjectionDetailTemplateModel templateModel)
        {
            // All four fields must be equal; for example, a template with index 2 and sub-index 0
            // does not match a detail with index 2 and sub-index 1.
            return evaluationModelList.FirstOrDefault(m =>
                m.InjectType == templateModel.InjectType
                && m.InjectionEvent == templateModel.InjectionEvent
                && m.InjectionIndex == templateModel.InjectionIndex
                && m.SubInjectionIndex == templateModel.SubInjectionIndex);
        }
    }
}
