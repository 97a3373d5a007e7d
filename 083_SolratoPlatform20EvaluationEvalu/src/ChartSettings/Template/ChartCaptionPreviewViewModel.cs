/*
 * Builds a preview section that lists a caption template's settings under the given name. The
 * system-caption row appears only when the caller says a system caption is available, and the
 * custom-caption flag always appears. The caption text row is added only when the text has
 * non-whitespace content, so null, empty or blank text gives no row.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template
{
    public class ChartCaptionPreviewViewModel : PropertyChangedNotifier
    {
        private ChartCaptionTemplateModel Model { get; set; }
        private string Name { get; set; }
        private bool IsSystemCaptionAvailable { get; set; }

        public ChartCaptionPreviewViewModel(ChartCaptionTemplateModel model, string name, bool isSystemCaptionAvailable)
        {
            Model = model;
            Name = name;
            IsSystemCaptionAvailable = isSystemCaptionAvailable;
        }

        public PreviewSection CreateSection()
        {
            var section = new PreviewSection(Name);

            if (IsSystemCaptionAvailable)
            {
                section.Add(new PreviewRow("Show system caption", Model.IsSystemCaptionShown));
            }

            section.Add(new PreviewRow("Show custom caption", Model.IsCustomCaptionShown));
            if (!string.IsNullOrWhiteSpace(Model.CustomCaption))
            {
                section.Add(new PreviewRow("Custom caption", Model.CustomCaption));
            }

            return section;
        }
    }
}
