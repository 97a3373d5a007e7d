/*
 * Produces a text description of a given list of sort orders.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public interface IFormulaSortOrderInfoProvider
    {
        String GetSortOrderInfo(List<SortOrderLight> sortOrders);
    }
}
