/*
 * Template for a report point source: a ReportPointDataModelKey plus a ResponseType, both
 * converted by the mapper to and from their entity forms.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
    public class ReportPointSourceTemplateModel : CurveSourceTemplateModel
    {
        public ResponseType ResponseType { get; set; }
        public ReportPointDataModelKey ReportPointKey { get; set; }
    }
}
