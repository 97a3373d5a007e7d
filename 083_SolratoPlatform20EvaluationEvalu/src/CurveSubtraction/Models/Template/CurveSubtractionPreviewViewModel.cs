/*
 * Builds the template preview section that shows the stored curve subtraction mode as label and
 * value rows. Blank subtraction adds the rows produced by the blank settings preview, and cycle
 * subtraction is shown as unsupported. A mode outside the three handled cases yields the titled
 * section with no rows.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template
{
    public class CurveSubtractionPreviewViewModel : PropertyChangedNotifier
    {
        private readonly CurveSubtractionTemplateModel _model;

        public CurveSubtractionPreviewViewModel(CurveSubtractionTemplateModel model)
        {
            _model = model;
        }

        public PreviewSection CreateSection()
        {
            var section = new PreviewSection("Sensorgram subtraction");

            switch (_model.CurveSubtractionMode)
            {
                case CurveSubtractionMode.NoSubtraction:
                    section.Add(new PreviewRow("Type of subtraction",
                        "No subtraction"));
                    break;
                case CurveSubtractionMode.SubtractBlankDefinition:
                    section.Add(new PreviewRow("Type of subtraction",
                        "Subtract blank"));
                    section.Add(new BlankSubtractionSettingsPreviewViewModel(_model.BlankSubtractionSettings, false)
                        .CreateRows());
                    break;
                // Matches the template applier, which turns this mode into NoSubtraction and logs
                // a message.
                case CurveSubtractionMode.SubtractCycle:
                    section.Add(new PreviewRow("Type of subtraction",
                            "Subtract cycle"),
                        new PreviewRow("Subtract cycle",
                            "(Not supported. No subtraction will be applied.)"));
                    break;
            }

            return section;
        }
    }
}
