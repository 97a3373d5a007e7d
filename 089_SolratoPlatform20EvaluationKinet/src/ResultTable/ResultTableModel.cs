/*
 * Wraps a persisted ResultTableEntity and exposes its chosen columns and sort order as column
 * models, converting in both directions with KineticResultTableColumnMapper. The entity's sort
 * list is kept newest first: AddSortOrder puts a column at the front and CompareSeries walks the
 * list in that order, so the most recently chosen column is the primary key and older entries
 * break ties. The model also holds classification visibility filters, lists default fit model
 * settings for its grouping mode, and reports which chosen columns can feed formulas or are used
 * by them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public class ResultTableModel : IResultTableColumnCalculatorData
    {
        private readonly ResultTableEntity _entity;
        private readonly FitModelCreator _fitModelCreator;
        private readonly KineticGroupingMode _groupingMode;
        private readonly KineticResultTableColumnMapper _mapper = new KineticResultTableColumnMapper();
        private static readonly IReadOnlyList<ClassificationType> AllClassifications = ClassificationTypeHelper.AssignableValues;
        /// <summary>
        /// Starts with every assignable classification visible; ShowAllClassifications restores
        /// this state.
        /// </summary>
        public IReadOnlyList<ClassificationType> VisibleClassifications { get; set; } = AllClassifications;
        public bool IsEmptyClassificationsVisible { get; set; } = true;

        public ResultTableModel(ResultTableEntity entity, FitModelCreator fitModelCreator, KineticGroupingMode groupingMode)
        {
            _entity = entity;
            _fitModelCreator = fitModelCreator;
            _groupingMode = groupingMode;
        }

        public bool LastSortDirection => _entity.SortOrder.FirstOrDefault()?.Descending ?? false;

        /// <summary>
        /// The first sort entry is the primary one; with an empty sort list there is no column, and
        /// LastSortDirection is false.
        /// </summary>
        public IResultTableColumn LastSortColumn => _entity.SortOrder.FirstOrDefault() is SortEntryEntity sortEntry ? _mapper.ModelRepresentation(sortEntry.Column) : null;

        public IEnumerable<IResultTableColumn> ChosenColumns => _entity.ChosenColumns.Select(_mapper.ModelRepresentation);

        public void ShowAllClassifications()
        {
            VisibleClassifications = AllClassifications;
            IsEmptyClassificationsVisible = true;
        }

        /// <summary>
        /// Compares the visible list's length with the full set of assignable classifications,
        /// together with the empty-classification flag.
        /// </summary>
        public bool IsAllClassificationsVisible => VisibleClassifications.Count == AllClassifications.Count && IsEmptyClassificationsVisible;

        public void SetChosenColumns(IEnumerable<IResultTableColumn> chosen)
        {
            _entity.ChosenColumns = chosen.Select(_mapper.EntityRepresentation).ToList();
        }

        public void AddSortOrder(IResultTableColumn column, bool descending)
        {
            var entityRepresentation = _mapper.EntityRepresentation(column);
            // Removing earlier entries for the same column keeps each column in the list at most
            // once; for example [Run asc, Channel desc] plus Channel asc becomes [Channel asc, Run
            // asc].
            _entity.SortOrder.RemoveAll(e => e.Column.Equals(entityRepresentation));
            _entity.SortOrder.Insert(0, new SortEntryEntity { Column = entityRepresentation, Descending = descending });
        }

        public int CompareSeries(SeriesModel series1, SeriesModel series2)
        {
            foreach (var sortOrder in _entity.SortOrder)
            {
                var column = _mapper.ModelRepresentation(sortOrder.Column);
                // A null series yields a null value, which is then compared through
                // NaturalSortComparer.Default like any other value.
                var value1 = series1 == null ? null : column.GetValue(series1);
                var value2 = series2 == null ? null : column.GetValue(series2);

                var compare = ValueCompare(value1, value2);

                if (compare != 0)
                {
                    // The first sort column that tells the two series apart decides; descending
                    // negates its result, and 0 is returned only if every sort column ties.
                    return sortOrder.Descending ? -compare : compare;
                }
            }

            return 0;
        }

        private static int ValueCompare(IComparable value1, IComparable value2)
        {
            return NaturalSortComparer.Default.Compare(value1, value2);
        }

        public IEnumerable<FitSettingsEntity> AvailableFitModels()
        {
            return _fitModelCreator.DefaultFitModelSettings(_groupingMode);
        }

        public IEnumerable<IResultTableColumn> AvailableFormulaVariables()
        {
            // Only chosen columns that report IsNumeric are offered as formula variables.
            return ChosenColumns.Where(c => c.IsNumeric);
        }

        public bool AnyFormulaDependsOn(IResultTableColumn column)
        {
            // True when any chosen FormulaColumn reports a dependency on the given column.
            return ChosenColumns
                .Where(c => c is FormulaColumn)
                .Any(c => ((FormulaColumn)c).IsDependentOnColumn(column));
        }
    }
}
