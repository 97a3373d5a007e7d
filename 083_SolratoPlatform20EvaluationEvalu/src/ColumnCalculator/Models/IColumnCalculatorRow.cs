/*
 * Exposes the curve behind one row of the column calculator.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public interface IColumnCalculatorRow
    {
        ICurveModel Curve { get; }
    }
}
