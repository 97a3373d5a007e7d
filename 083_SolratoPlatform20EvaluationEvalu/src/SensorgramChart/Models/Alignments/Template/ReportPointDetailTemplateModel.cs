/*
 * Template for a report point alignment detail, identified only by the ReportPointKey that the
 * applier matches against.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
  public class ReportPointDetailTemplateModel : AlignmentDetailTemplateModel
  {
    public ReportPointDataModelKey ReportPointKey { get; set; }
  }
}
