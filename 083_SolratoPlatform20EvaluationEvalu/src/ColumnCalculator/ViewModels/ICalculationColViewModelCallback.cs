/*
 * Notifies the owner that a column was selected, passing it as a string.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public interface ICalculationColViewModelCallback
    {
        void ColumnSelected(String character);
    }
}
