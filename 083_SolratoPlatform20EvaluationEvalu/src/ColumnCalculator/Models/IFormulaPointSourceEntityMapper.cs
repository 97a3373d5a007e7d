/*
 * Converts between stored evaluation entities and runtime formula objects. It builds a sorter from
 * saved sort-order entities, turns a name-to-entity variable table into a name-to-point-source
 * table, and turns a formula point source into its entity.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public interface IFormulaPointSourceEntityMapper
    {
        SequentialDataGridSorterLight CreateSorter(IEnumerable<SortOrderEntity> sortOrder);
        Dictionary<string, ICurvePointSource> CreateVariableTable(Dictionary<string, CurveSourceEntity> variableTable);
        FormulaPointSourceEntity CreateFormulaPointSourceEntity(FormulaPointSource formula);
    }
}
