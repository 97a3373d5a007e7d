/*
 * Gives a calculated formula column a name that can be read and replaced.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public interface IFormulaColumn
    {
        String Name { set; get; }
    }
}
