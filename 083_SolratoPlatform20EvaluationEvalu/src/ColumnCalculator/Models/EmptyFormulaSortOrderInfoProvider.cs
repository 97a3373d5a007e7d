using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    /// <summary>
    /// Used where a formula has no sort order to describe. It always returns an empty string.
    /// </summary>
    public class EmptyFormulaSortOrderInfoProvider : IFormulaSortOrderInfoProvider
    {
        public string GetSortOrderInfo(List<SortOrderLight> sortOrders)
        {
            return string.Empty;
        }
    }
}
