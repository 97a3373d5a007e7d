/*
 * Wraps a persisted ColumnsEntity for one curve-analysis table and exposes its sort order as
 * resolved column objects. Reading SortOrder turns each stored entry into a
 * CurveAnalysisTableSorting through the overridable ColumnFrom. When the entity has no sort order
 * at construction, the overridable DefaultSortOrder supplies one. Derived tables pass the resolved
 * order to a SequentialDataGridSorter through ApplyModelSortOrder.
 */
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public class CurveAnalysisTableModel
    {
        public IEnumerable<CurveAnalysisTableSorting> SortOrder
        {
            // The cache holds the deferred Select query itself, not a list, so each enumeration
            // calls ColumnFrom again on the entity's current SortOrder.
            get => _sortOrder ?? (_sortOrder = _entity.SortOrder
                .Select(so => new CurveAnalysisTableSorting(ColumnFrom(so.Source), so.Inverted)));
            set
            {
                _entity.SortOrder = value.Select(so => new SortOrderEntity
                {
                    Source = so.Source.Entity,
                    Inverted = so.Inverted
                }).ToList();
                // Keeps the caller's resolved columns as a list, so later reads return them
                // directly instead of rebuilding them through ColumnFrom.
                _sortOrder = value.ToList();
            }
        }

        public virtual void Update(bool anyFitMessage, bool anyConfidenceValues)
        {
        }

        public virtual ICurveAnalysisColumn ColumnFrom(CurveSourceEntity entity)
        {
            return null;
        }

        /// <summary>
        /// Sorts values for this group.
        /// </summary>
        /// <param name="data">Sequence to sort</param>
        public virtual void Sort(List<ICurveAnalysisPointSource> data)
        {
        }

        /// <summary>
        /// Sets and applies sort order based on instance type
        /// </summary>
        public void ApplyDefaultSortOrder()
        {
            _entity.SortOrder = DefaultSortOrder().ToList();
            // Drops the cache so the next read of SortOrder resolves the new default entries.
            _sortOrder = null;
        }

        public CurveAnalysisTableModel(ColumnsEntity entity)
        {
            Columns = new List<ICurveAnalysisColumn>();
            _entity = entity;
            if (!_entity.SortOrder.Any())
            {
                // Any override of DefaultSortOrder runs here, before a derived constructor's own
                // body, so the override can use only state that already exists at this point.
                ApplyDefaultSortOrder();
            }
        }

        public virtual IEnumerable<SortOrderEntity> DefaultSortOrder()
        {
            return new List<SortOrderEntity>();
        }

        public List<ICurveAnalysisColumn> Columns { get; protected set; }

        private readonly ColumnsEntity _entity;
        private IEnumerable<CurveAnalysisTableSorting> _sortOrder;

        protected void ApplyModelSortOrder(SequentialDataGridSorter sorter)
        {
            sorter.SortOrder.Clear();
            // Requests are issued from the last entry to the first. Entries whose column
            // ColumnFrom could not resolve (null) are skipped. Inverted maps to Descending,
            // otherwise Ascending.
            foreach (var sort in SortOrder.Reverse())
            {
                var col = sort.Source;
                if(col != null)
                {
                    sorter.SortRequested(col, sort.Inverted ? ListSortDirection.Descending : ListSortDirection.Ascending);
                }
            }
        }
    }

    public class CurveAnalysisTableSorting
    {
        public ICurveAnalysisColumn Source { get; }
        public bool Inverted { get; }

        public CurveAnalysisTableSorting(ICurveAnalysisColumn source, bool inverted)
        {
            Source = source;
            Inverted = inverted;
        }
    }
}
