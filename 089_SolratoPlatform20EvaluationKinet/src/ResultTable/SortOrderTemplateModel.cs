/*
 * Pairs a result-table column with its sort direction for a table template.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public class SortOrderTemplateModel
    {
        public IResultTableColumn Column { get; set; }

        public bool Descending { get; set; }
    }
}
