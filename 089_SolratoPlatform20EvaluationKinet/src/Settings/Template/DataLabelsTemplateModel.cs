/*
 * Holds the result table column that a template selects as its data label source.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    public class DataLabelsTemplateModel
    {
        public IResultTableColumn SelectedDataLabelSource { get; set; }
    }
}
