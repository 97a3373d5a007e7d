using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator
{
    public interface IResultTableColumnCalculatorData
    {
        /// <summary>
        /// Return all the available result table columns that can also appear as a formula variable of any calculated column.
        /// </summary>
        IEnumerable<IResultTableColumn> AvailableFormulaVariables();
    }
}
