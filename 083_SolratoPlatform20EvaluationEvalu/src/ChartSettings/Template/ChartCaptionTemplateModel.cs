/*
 * Plain holder for a caption template: two visibility flags and the custom caption text.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template
{
    public class ChartCaptionTemplateModel
    {
        public bool IsSystemCaptionShown { get; set; }
        public bool IsCustomCaptionShown { get; set; }
        public string CustomCaption { get; set; }
    }
}
