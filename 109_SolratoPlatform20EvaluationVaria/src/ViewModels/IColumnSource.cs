/*
 * Supplies a named group of variable table columns.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    using System.Collections.Generic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
    
    internal interface IColumnSource
    {
        IEnumerable<VariableTableColumnViewModel> Columns { get; }

        string Name { get; }
    }
}
