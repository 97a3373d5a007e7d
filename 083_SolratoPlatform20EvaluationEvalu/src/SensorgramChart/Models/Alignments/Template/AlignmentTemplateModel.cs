/*
 * Template form of one axis alignment: its alignment type and, for injection or report-point
 * alignment, the chosen detail, which may be null.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    public class AlignmentTemplateModel
    {
        public AlignmentType AlignmentType { get; set; }
        public AlignmentDetailTemplateModel SelectedAlignmentDetailModel { get; set; }
    }
}
