/*
 * Describes a clickable column entry in the calculation dialog: its caption, tooltip, alias and
 * the command bound to its button.
 */
using System;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public interface ICalculationColViewModel
    {
        String Caption { get; }
        String ColumnToolTip { get; }
        ICommand ClickedButton { get; }
        String ColumnAlias { get; }
    }
}
