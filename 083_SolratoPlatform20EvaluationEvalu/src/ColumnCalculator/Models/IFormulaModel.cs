/*
 * Holds formula text that callers can both read and replace.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public interface IFormulaModel
    {
        String Formula { set; get; }
    }
}
