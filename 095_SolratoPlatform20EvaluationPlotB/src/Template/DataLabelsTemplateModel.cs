/*
 * The one curve source chosen as the plot's data label. Null clears the label when applied.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public class DataLabelsTemplateModel
    {
        public CurveSourceTemplateModel SelectedDataLabel { get; set; }
    }
}
