/*
 * Gives the column calculator the point sources it can offer as formula variables, and the mapper
 * that converts formula point sources to and from entities.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public interface IColumnCalculatorData
    {
        IEnumerable<CurvePointSource.ICurvePointSource> AvailableFormulaVariables();
        IFormulaPointSourceEntityMapper FormulaPointSourceEntityMapper { get; }
    }
}
