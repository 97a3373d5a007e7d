/*
 * Base for table models that store their column layout and sort order in a ColumnsEntity and
 * expose them as column models. Subclasses supply ColumnFrom to turn stored entities into columns.
 * The base version returns null, and CurrentColumns filters those nulls out. Formula columns live
 * separately in CurrentFormulaColumns, which is rebuilt through ColumnsFactory whenever columns
 * are assigned or updated. AddFormulaColumn and AnyFormulasWithName read that list without a null
 * check, so it must be built first.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models
{
    public abstract class TableModelBase : IColumnsProvider, IColumnCalculatorData
    {
        protected ColumnsEntity Entity { get; }
        public ICurvePointSourceEntityMapper CurvePointSourceEntityMapper { get; }
        public IFormulaPointSourceEntityMapper FormulaPointSourceEntityMapper { get; }
        protected ColumnsFactory ColumnsFactory { get; }

        protected TableModelBase(
            ColumnsEntity entity,
            ICurvePointSourceEntityMapper curvePointSourceEntityMapper,
            ColumnsFactory columnsFactory)
        {
            Entity = entity;
            CurvePointSourceEntityMapper = curvePointSourceEntityMapper;
            FormulaPointSourceEntityMapper = curvePointSourceEntityMapper.FormulaPointSourceEntityMapper;
            ColumnsFactory = columnsFactory;
        }

        public virtual IReadOnlyCollection<CurveSourceColumnModel> CurrentColumns
        {
            // The getter rebuilds the models from the entity on every read and drops entries that
            // ColumnFrom cannot map.
            get => Entity.Columns
                .Select(ColumnFrom)
                .Where(c => c != null)
                .ToList();
            // The setter stores only each model's entity, so no other state on the models is kept.
            set => Entity.Columns = value
                .Select(c => c.Entity)
                .ToList();
        }

        public List<CurveSourceColumnModel> CurrentFormulaColumns { get; private set; }

        private IEnumerable<TableSorting> _sortOrder;

        public IEnumerable<TableSorting> SortOrder
        {
            // The sort order is mapped once and then cached. Unlike CurrentColumns, it does not
            // drop entries whose source ColumnFrom returns null for.
            get => _sortOrder ?? (_sortOrder = Entity.SortOrder.Select(so => new TableSorting(ColumnFrom(so.Source), so.Inverted)));
            set
            {
                Entity.SortOrder = value.Select(so => new SortOrderEntity { Source = so.Source.Entity, Inverted = so.Inverted }).ToList();
                // The entity is written first, then a copied list is cached so later reads skip
                // the mapping.
                _sortOrder = value.ToList();
            }
        }

        protected void ApplyDefaultSortOrder(List<SortOrderEntity> sortOrder)
        {
            Entity.SortOrder = sortOrder;
            // Clearing the cache makes the next SortOrder read rebuild from the newly assigned
            // entity list.
            _sortOrder = null;
        }

        public void UpdateColumnsFromViewModel(IReadOnlyCollection<CurveSourceColumnModel> columns)
        {
            // The columns are persisted first, and then only their formula sources are used to
            // rebuild the formula list.
            CurrentColumns = columns;
            UpdateFormulaColumns(columns.Select(c => c.Source));
        }

        public void UpdateFormulaColumns(IEnumerable<ICurvePointSource> sources)
        {
            CurrentFormulaColumns = ColumnsFactory.Create(sources.Where(c => c is FormulaPointSource).ToList()).ToList();
        }

        public void AddFormulaColumn(ICurvePointSource source)
        {
            // Sources already present are skipped using Equals, so the same formula is added at
            // most once.
            if (CurrentFormulaColumns.Any(c => c.Source.Equals(source)))
            {
                return;
            }

            CurrentFormulaColumns.Add(ColumnsFactory.Create(source));
        }

        public bool OtherColumnsDependOn(object source)
        {
            // Until a formula list has been built, nothing counts as depending on the given
            // source.
            if (CurrentFormulaColumns == null)
            {
                return false;
            }

            var formulaToCheck = new List<ICurvePointSource>{(ICurvePointSource)source};
            // The given source is wrapped in a one-element list and checked against every formula
            // column's dependencies.
            return CurrentFormulaColumns.Any(f => ((FormulaPointSource)f.Source).IsDependentOnColumns(formulaToCheck));
        }

        public bool AnyFormulasWithName(string name)
        {
            foreach (var columnModel in CurrentFormulaColumns)
            {
                if (columnModel.Source is FormulaPointSource formulaPointSource &&
                    formulaPointSource.Name.Equals(name))
                {
                    return true;
                }
            }

            return false;
        }

        public virtual IEnumerable<ICurvePointSource> AvailableFormulaVariables()
        {
            // Only numeric sources are offered as formula inputs.
            return CurrentColumns
                .Where(column => column.Source.IsNumeric)
                .Select(c => c.Source);
        }

        protected void CreateFormulaColumns()
        {
            // Stored entities are mapped back to sources so that formula columns can be rebuilt
            // after loading.
            UpdateFormulaColumns(Entity.Columns.Select(CurvePointSourceEntityMapper.SourceFromEntity));
        }

        public virtual CurveSourceColumnModel ColumnFrom(CurveSourceEntity entity)
        {
            return null;
        }

        public virtual void AssignCurrentColumns(IEnumerable<CurveSourceEntity> columns)
        {
            Entity.Columns = columns.ToList();
            // The formula columns are rebuilt right away, so they match the newly assigned column
            // entities.
            CreateFormulaColumns();
        }
    }
}
