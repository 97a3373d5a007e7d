/*
 * Specializes the shared alignments preview for epitope binning templates. Its normalization part
 * lists only the Y-axis "normalization zero" and "normalization" selections of the template's
 * alignments model, in that order.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using static Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template.AlignmentsPreviewViewModel;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningAlignmentsPreviewViewModel : EvaluationManagement.SensorgramChart.Models.Alignments.Template.AlignmentsPreviewViewModel
    {
        public EpitopeBinningAlignmentsPreviewViewModel(AlignmentsTemplateModel model) : base(model)
        {
        }

        /// <summary>
        /// Replaces the base normalization rows, so no other normalization entries appear in this
        /// preview.
        /// </summary>
        protected override void BuildNormalizationPreview(PreviewSection section)
        {
            BuildPreview(section, Model.SelectedYAxisAlignmentModelNormalizeZero, "Y normalization zero", true);
            BuildPreview(section, Model.SelectedYAxisAlignmentModelNormalize, "Y normalization", true);
        }
    }
}
