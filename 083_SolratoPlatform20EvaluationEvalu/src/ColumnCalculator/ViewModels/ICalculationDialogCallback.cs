/*
 * Lets dialog parts add characters, and ask whether a variable is active, how many curves there
 * are and whether an update may run.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public interface ICalculationDialogCallback
    {
        void AddCharacter(String character);
        Boolean IsVariableActive { get; }
        Int32 NoOfCurves { get; }
        Boolean CanUpdate();
    }
}
