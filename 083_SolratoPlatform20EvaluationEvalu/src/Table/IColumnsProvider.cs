/*
 * Takes the current table columns as CurveSourceEntity items, holds a settable sort order, and
 * maps one entity to its column model.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public interface IColumnsProvider
    {
        void AssignCurrentColumns(IEnumerable<CurveSourceEntity> columns);

        IEnumerable<TableSorting> SortOrder { get; set; }

        CurveSourceColumnModel ColumnFrom(CurveSourceEntity entity);
    }
}
