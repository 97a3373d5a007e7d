/*
 * Holds a table template's chosen columns and its sort entries, the first entry being the primary
 * sort key.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable.Template
{
    public class ResultTableTemplateModel
    {
        public IEnumerable<IResultTableColumn> ChosenColumns { get; set; }

        public IEnumerable<SortOrderTemplateModel> SortOrder { get; set; }
    }
}
