/*
 * Preview table exposing its three-cell rows and whether the table is included.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IPreviewTableViewModel
    {
        IEnumerable<IPreviewDataGridRow> Rows { get; }
        bool IsIncluded { get; }
    }
}
