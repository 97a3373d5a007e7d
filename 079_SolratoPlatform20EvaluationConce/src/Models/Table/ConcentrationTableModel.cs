/*
 * Holds the column groups for a concentration results table and keeps them in step with the
 * filtered curves, the selection and the chosen variable injection. The constructor and
 * UpdateAfterFilterChange both turn the curves into a list once and push it into TableSelection.
 * They then rebuild the inject and report-point groups from it and rebuild the formula columns
 * last. ColumnFrom looks up a stored column entity across every group, so all groups must be
 * assigned before it is called. UpdateAfterVariableInjectionChange rewrites the inherited
 * CurrentColumns list, swapping position, solution and dilution columns bound to the old injection
 * for ones bound to the new injection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table
{
    /// <summary>
    /// Extends TableModelBase, whose CurrentColumns list holds the visible columns. This class
    /// supplies the candidate column groups and rewrites that list when the variable injection
    /// changes.
    /// </summary>
    public class ConcentrationTableModel : TableModelBase
    {
        #region Members

        /// <summary>
        /// Settings source read by IsNormalized, IsSlope and the default sort order. It is assigned
        /// once in the constructor.
        /// </summary>
        private readonly ITableSettings _model;

        #endregion

        #region Public properties

        public SelectableCurves TableSelection { get; }
        public CurveMarkerAssignmentModel MarkerAssignments { get; }

        /// <summary>
        /// Read live from the settings on each get, and true when normalization is available on any
        /// channel.
        /// </summary>
        public bool IsNormalized
        {
            get { return _model.IsAnyChannelNormalizationAvailable; }
        }

        public bool IsSlope
        {
            get { return _model.IsSlope; }
        }

        /// <summary>
        /// Built once in the constructor, unlike the inject and report-point groups, which are
        /// rebuilt on each filter change.
        /// </summary>
        public IReadOnlyList<CurveSourceColumnModel> GeneralColumns { get; }

        /// <summary>
        /// Supplied by the caller and kept unchanged across filter changes.
        /// </summary>
        public ReadOnlyCollection<CurveSourceColumnModel> ConcentrationColumns { get; }

        /// <summary>
        /// Rebuilt from the filtered curves, so its candidates follow the injections those curves
        /// carry. InjectColumnFor searches only this group.
        /// </summary>
        public ReadOnlyCollection<CurveSourceColumnModel> InjectColumns { get; private set; }

        /// <summary>
        /// This group and the next two are filled by one ReportPointColumnsFactory run and are
        /// always replaced together.
        /// </summary>
        public ReadOnlyCollection<CurveSourceColumnModel> AbsoluteReportPointColumns { get; private set; }

        public ReadOnlyCollection<CurveSourceColumnModel> RelativeReportPointColumns { get; private set; }

        public ReadOnlyCollection<CurveSourceColumnModel> SlopeReportPointColumns { get; private set; }

        public IEnumerable<ICurveModel> SelectedCurves => TableSelection.Selected;

        #endregion

        #region Constructor

        public ConcentrationTableModel(ColumnsEntity entity,
            ITableSettings model,
            IEnumerable<ICurveModel> filteredCurves,
            SelectableCurves selection,
            CurveMarkerAssignmentModel markerAssignments,
            ReadOnlyCollection<CurveSourceColumnModel> concentrationColumns,
            ICurvePointSourceEntityMapper curvePointSourceEntityMapper,
            ColumnsFactory columnsFactory)
            : base(entity, curvePointSourceEntityMapper, columnsFactory)
        {
            _model = model;
            TableSelection = selection;
            MarkerAssignments = markerAssignments;
            GeneralColumns = GeneralColumnsFactory.Create();
            // The curves are turned into a list once because the selection and both column
            // factories each enumerate them. A lazy sequence would otherwise be evaluated again
            // for each of them.
            var curvesList = filteredCurves.ToList();
            TableSelection.SetValues(curvesList);
            ConcentrationColumns = concentrationColumns;

            InjectColumns = InjectColumnsFactory.Create(curvesList);
            CreateReportPointColumns(curvesList);

            // Formula columns are built after every other group is assigned, the same order
            // UpdateAfterFilterChange uses.
            CreateFormulaColumns();
        }

        #endregion

        #region Create default table

        public void ApplyDefaultSortOrder()
        {
            // The flag is true for multi-channel settings, so the default order depends on the
            // channel count.
            ApplyDefaultSortOrder(ConcentrationEntityCreator.DefaultSortOrder(!_model.IsSingleChannel).ToList());
        }

        #endregion

        #region Column management

        public override CurveSourceColumnModel ColumnFrom(CurveSourceEntity entity)
        {
            // Searches the groups in a fixed order and returns the first column whose entity has
            // the same source, or null when no group matches. A source found in two groups
            // resolves to the earlier one, for example general before inject.
            return GeneralColumns
                .Concat(ConcentrationColumns)
                .Concat(InjectColumns)
                .Concat(AbsoluteReportPointColumns)
                .Concat(RelativeReportPointColumns)
                .Concat(SlopeReportPointColumns)
                .Concat(CurrentFormulaColumns).FirstOrDefault(c => CurveSourceEntityComparer.SameSource(c.Entity, entity));
        }

        /// <summary>
        /// Only the curve-dependent groups are rebuilt here. GeneralColumns and
        /// ConcentrationColumns keep their instances.
        /// </summary>
        public void UpdateAfterFilterChange(IEnumerable<ICurveModel> filteredCurves)
        {
            var filteredCurvesList = filteredCurves.ToList();

            TableSelection.SetValues(filteredCurvesList);

            InjectColumns = InjectColumnsFactory.Create(filteredCurvesList);
            CreateReportPointColumns(filteredCurvesList);

            CreateFormulaColumns();
        }

        private void CreateReportPointColumns(IEnumerable<ICurveModel> curves)
        {
            // A new factory is used on each call, and its three result groups are read after
            // Create has filled them.
            var reportPointColumnsFactory = new ReportPointColumnsFactory();
            reportPointColumnsFactory.Create(curves);

            AbsoluteReportPointColumns = reportPointColumnsFactory.AbsoluteReportPointColumns;
            RelativeReportPointColumns = reportPointColumnsFactory.RelativeReportPointColumns;
            SlopeReportPointColumns = reportPointColumnsFactory.SlopeReportPointColumns;
        }

        /// <summary>
        /// Moves the visible inject columns from the old variable injection to the new one. Both
        /// injections are first reduced to type and index, so named sub-injections play no part in
        /// matching columns.
        /// </summary>
        public void UpdateAfterVariableInjectionChange(IEnumerable<ICurveModel> curves,
            InjectionTypeAndIndexAndSubInjectionModel oldVariableInjectionWithSubInjection,
            InjectionTypeAndIndexAndSubInjectionModel newVariableInjectionWithSubInjection)
        {
            var oldVariableInjection = oldVariableInjectionWithSubInjection.ToTypeAndIndexIgnoreNamedSubInjection();
            var newVariableInjection = newVariableInjectionWithSubInjection.ToTypeAndIndexIgnoreNamedSubInjection();

            // Captured before any edit: the visible inject columns bound to the old injection. The
            // later steps use it to find which column each new one replaces, so it must be taken
            // before ReplaceInjectColumn starts reassigning CurrentColumns.
            var injectColumns = CurrentColumns
                .Where(c => c.ColumnGroup == ColumnGroupType.Inject)
                .Where(m => UsesInject(oldVariableInjection, m))
                .ToList();

            UpdateInjectColumns(oldVariableInjectionWithSubInjection, newVariableInjectionWithSubInjection, injectColumns);
            // The solution column is always swapped. The dilution column is swapped only if at
            // least one curve has a dilution value on the new injection; otherwise the old one is
            // removed.
            ReplaceInjectColumn(injectColumns, InjectVariableType.Solution, newVariableInjection);

            if (curves.Any(c => HasDilution(newVariableInjection, c)))
            {
                ReplaceInjectColumn(injectColumns, InjectVariableType.Dilution, newVariableInjection);
            }
            else
            {
                RemoveInjectColumn(injectColumns, InjectVariableType.Dilution);
            }
        }

        /// <summary>
        /// Picks the position columns by sub-injection: no named sub-injection uses one Position
        /// column, a named one uses the PositionA and PositionB pair. None to none replaces
        /// Position; none to named removes Position and adds A and B; named to none removes A and B
        /// and adds Position; named to named replaces A and B.
        /// </summary>
        private void UpdateInjectColumns(InjectionTypeAndIndexAndSubInjectionModel oldVariableInjectionWithSubInjection,
            InjectionTypeAndIndexAndSubInjectionModel newVariableInjectionWithSubInjection,
            List<CurveSourceColumnModel> injectColumns)
        {
            var oldIgnoredSubInjection = oldVariableInjectionWithSubInjection.NamedSubInjection == NamedSubInjectionType.None;
            var isNewIgnoredSubInjection = newVariableInjectionWithSubInjection.NamedSubInjection == NamedSubInjectionType.None;
            var newVariableInjection = newVariableInjectionWithSubInjection.ToTypeAndIndexIgnoreNamedSubInjection();

            if (oldIgnoredSubInjection)
            {
                // New is ignored and old too. Just replace columns for mapping identification.
                if (isNewIgnoredSubInjection)
                    ReplaceInjectColumn(injectColumns, InjectVariableType.Position, newVariableInjection);
                else
                {
                    // New is named sub injection and old is ignored, remove mapping identification columns and add new ones
                    RemoveInjectColumn(injectColumns, InjectVariableType.Position);
                    ReplaceInjectColumn(injectColumns, InjectVariableType.PositionA, newVariableInjection);
                    ReplaceInjectColumn(injectColumns, InjectVariableType.PositionB, newVariableInjection);
                }
                // Leaves before the branches below, which handle an old named sub-injection.
                return;
            }
            if (isNewIgnoredSubInjection)
            {
                // New is ignored and old is a named sub injection, remove SC position columns and add mapping identification column
                RemoveInjectColumn(injectColumns, InjectVariableType.PositionA);
                RemoveInjectColumn(injectColumns, InjectVariableType.PositionB);
                ReplaceInjectColumn(injectColumns, InjectVariableType.Position, newVariableInjection);
            }
            else
            {
                ReplaceInjectColumn(injectColumns, InjectVariableType.PositionA, newVariableInjection);
                ReplaceInjectColumn(injectColumns, InjectVariableType.PositionB, newVariableInjection);
            }
        }

        /// <summary>
        /// Checks that the injection exists before fetching it, so a curve without that injection
        /// counts as having no dilution. A null model or a Dilution without a value also gives
        /// false.
        /// </summary>
        private static bool HasDilution(InjectionTypeAndIndexModel injectionTypeAndIndex, ICurveModel c)
        {
            if (c.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                var injection = c.Injections.GetInjectionModel(injectionTypeAndIndex);
                return injection?.Dilution.HasValue == true;
            }
            return false;
        }

        /// <summary>
        /// Puts the column of variableType for the new injection where the old one was. If the new
        /// column is already visible, nothing changes. If it exists and an old one is visible, it
        /// takes the old one's index, so the column order is kept; otherwise it is appended. If
        /// InjectColumns has no such column, the old one is removed, so switching to an injection
        /// without that variable drops the column.
        /// </summary>
        private void ReplaceInjectColumn(List<CurveSourceColumnModel> injectColumns,
            InjectVariableType variableType, InjectionTypeAndIndexModel injection)
        {
            // Edits a copy and assigns CurrentColumns once at the end.
            var newColumns = CurrentColumns.ToList();

            var columnToAdd = InjectColumnFor(variableType, injection);
            if (newColumns.Contains(columnToAdd))
            {
                return;
            }

            // Finds the old column of the same variable among those captured for the old
            // injection, or null when there is none.
            var columnToRemove = injectColumns.FirstOrDefault(c => ((InjectVariableSource)c.Source).InjectVariable == variableType);

            // IndexOf gives -1 for a null or absent column, which means there is nothing to
            // replace or remove.
            var removeIndex = newColumns.IndexOf(columnToRemove);
            var hasToBeRemoved = removeIndex >= 0;

            if (columnToAdd != null)
            {
                if (hasToBeRemoved)
                {
                    newColumns[removeIndex] = columnToAdd;
                }
                else
                {
                    newColumns.Add(columnToAdd);
                }
            }
            else if (hasToBeRemoved)
            {
                newColumns.Remove(columnToRemove);
            }
            CurrentColumns = newColumns;
        }

        /// <summary>
        /// Drops the captured column of this variable from CurrentColumns if it is still there.
        /// CurrentColumns is reassigned even when nothing was removed.
        /// </summary>
        private void RemoveInjectColumn(IEnumerable<CurveSourceColumnModel> injectColumns,
            InjectVariableType variableType)
        {
            var newColumns = CurrentColumns.ToList();
            var injectColumn = injectColumns.FirstOrDefault(c => ((InjectVariableSource) c.Source).InjectVariable == variableType);
            if (newColumns.Contains(injectColumn))
            {
                newColumns.Remove(injectColumn);
            }
            CurrentColumns = newColumns;
        }

        /// <summary>
        /// Looks up the candidate for this variable and injection among InjectColumns, matching
        /// both with Equals. It returns null when the factory made no such column.
        /// </summary>
        private CurveSourceColumnModel InjectColumnFor(InjectVariableType variableType, InjectionTypeAndIndexModel injection) =>
            InjectColumns
                .Where(c => c.Source is InjectVariableSource)
                .FirstOrDefault(
                    c => Equals(((InjectVariableSource) c.Source).InjectVariable, variableType) && Equals(((InjectVariableSource) c.Source).Inject, injection));

        /// <summary>
        /// Columns whose source is not an InjectVariableSource give a null inject for the
        /// comparison.
        /// </summary>
        private static bool UsesInject(InjectionTypeAndIndexModel injectionTypeAndIndex, CurveSourceColumnModel m) =>
            Equals((m.Source as InjectVariableSource)?.Inject, injectionTypeAndIndex);

        /// <summary>
        /// Passes a selection made in the table into TableSelection.
        /// </summary>
        public void SelectionFromTable(IEnumerable<ICurveModel> selectedCurves)
        {
            TableSelection.SetSelected(selectedCurves);
        }

        #endregion
    }
}
