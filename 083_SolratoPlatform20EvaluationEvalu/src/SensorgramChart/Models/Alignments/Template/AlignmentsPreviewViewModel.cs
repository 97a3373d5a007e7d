/*
 * Builds a preview section that describes an alignments template as name/value rows. It adds X
 * alignment, then Y alignment, then a Y normalization entry when normalization is available. Each
 * present alignment gives one row with its type text. When it has a detail, a second row follows
 * with an empty name and the detail's display name. Normalization shows either the normalize
 * alignment or a single "No" row, and subclasses can override how it is drawn.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    public class AlignmentsPreviewViewModel : PropertyChangedNotifier
    {
        protected AlignmentsTemplateModel Model { get; }

        public AlignmentsPreviewViewModel(AlignmentsTemplateModel model)
        {
            Model = model;
        }

        public PreviewSection CreateSection()
        {
            // Uses the default title and includes the normalization entry.
            return CreateSection("Alignments", true);
        }

        public PreviewSection CreateSection(string title, bool isNormalizationAvailable)
        {
            var result = new PreviewSection(title);

            // X and Y pass false, so their type text uses the non-normalize display strings.
            BuildPreview(result, Model.SelectedXAxisAlignmentModel, "X alignment", false);  
            BuildPreview(result, Model.SelectedYAxisAlignmentModel, "Y alignment", false);

            // Without normalization the section ends here, with no "No" row either.
            if (!isNormalizationAvailable)
                return result;

            if (Model.UseYNormalization)
            {
                BuildNormalizationPreview(result);
            }
            else
            {
                BuildNoNormalizationPreview(result, "Y normalization");
            }
            
            return result;
        }

        /// <summary>
        /// Virtual so that subclasses can draw normalization differently; the base shows the
        /// normalize alignment with normalize wording.
        /// </summary>
        protected virtual void BuildNormalizationPreview(PreviewSection section)
        {
            BuildPreview(section, Model.SelectedYAxisAlignmentModelNormalize, "Y normalization", true);     
        }

        private static void BuildNoNormalizationPreview(PreviewSection section, string name)
        {
            section.Add(new PreviewRow(name, "No"));
        }

        /// <summary>
        /// A null alignment adds nothing. An injection alignment with a detail adds two rows: the
        /// name with the type text, then an empty name with the injection display name.
        /// </summary>
        protected static void BuildPreview(PreviewSection section, AlignmentTemplateModel alignmentType, string name, bool isNormalizeAlignment)
        {
            if (alignmentType == null)
                return;

            section.Add(new PreviewRow(name, ToText(alignmentType.AlignmentType, isNormalizeAlignment)));

            // A type without a detail, such as no alignment, gives just the one row.
            if (alignmentType.SelectedAlignmentDetailModel == null)
                return;

            var displayName = CreateDisplayName(alignmentType.SelectedAlignmentDetailModel);
            section.Add(new PreviewRow(string.Empty, displayName));
        }

        private static string ToText(AlignmentType alignmentType, bool isNormalizeAlignment)
        {
            return AlignmentTypeDisplayStrings.DisplayString(alignmentType, isNormalizeAlignment);
        }

        private static string CreateDisplayName(AlignmentDetailTemplateModel detailTemplateModel)
        {
            switch (detailTemplateModel)
            {
                case InjectionDetailTemplateModel injectionDetailTemplateModel:

                    // The last argument is passed as false to InjectionDisplayName.Create.
                    return InjectionDisplayName.Create(
                        injectionDetailTemplateModel.InjectType,
                        injectionDetailTemplateModel.InjectionEvent,
                        injectionDetailTemplateModel.InjectionIndex,
                        injectionDetailTemplateModel.SubInjectionIndex,
                        false);

                case ReportPointDetailTemplateModel reportPointDetailTemplateModel:
                    // Report-point details show the key's name.
                    return reportPointDetailTemplateModel.ReportPointKey.Name;

                default:
                    // Detail kinds other than these two throw here, whereas the mapper maps them
                    // to null.
                    throw new System.ArgumentException("Invalid detail template model.", nameof(detailTemplateModel));
            }
        }
    }
}
