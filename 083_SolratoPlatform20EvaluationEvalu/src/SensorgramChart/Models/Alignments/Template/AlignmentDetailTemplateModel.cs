/*
 * Abstract base for template alignment details; callers choose their handling by matching the
 * concrete subtype.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    public abstract class AlignmentDetailTemplateModel
    {
        protected AlignmentDetailTemplateModel()
        {
        }
    }
}
