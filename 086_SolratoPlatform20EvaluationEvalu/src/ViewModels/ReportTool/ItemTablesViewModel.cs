/*
 * Presents a set of report tables as one selectable group: one setting view model per table, plus
 * one selectable column per column of the first table. Row selection is shared through the parent
 * ConnectedProperties. A change made through the select-all checkbox updates every table and then
 * fires the parent's actions, one of which re-raises this checkbox's own state. Column choices use
 * a separate ConnectedProperties created here, whose only registered action asks each table to
 * update its visible columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Solrato.Platform20.Common.PropertyChangedSupport;

using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ItemTablesViewModel : PropertyChangedNotifier
    {
        private readonly ConnectedProperties _parentSelection;

        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public List<ReportToolSettingTableViewModel> Tables { get; }
        public List<SelectableColumnViewModel> SelectableColumns { get; }

        // Needs to be a 3-state nullable property in order to bind to checkbox with tri-state
        public bool? SelectAllRows
        {
            // All tables fully selected gives All, no rows selected in any table gives None, and
            // any other mix gives Some, which maps to the checkbox's indeterminate state.
            get => CurrentTableRowSelectionState().AsBool();
            set
            {
                // A null coming from the tri-state checkbox is ignored, so clicking into the
                // indeterminate state changes nothing.
                if (!value.HasValue) { return; }

                if (value.Value) { SelectAllTableRows(); } 
                else { DeselectAllTableRows(); }

                _parentSelection.TriggerUpdate();
            }
        }

        private SelectionState CurrentTableRowSelectionState() {
            // With an empty Tables list, All() is true for both tests, so the state is reported as
            // All.
            if (Tables.All(t => t.CurrentSelectionState() == SelectionState.All)) { return SelectionState.All; }
            if (Tables.All(t => t.CurrentSelectionState() == SelectionState.None)) { return SelectionState.None; }
            return SelectionState.Some;
        }

        private void SelectAllTableRows() {
            Tables.ForEach(t => t.SelectAllRows());
        }

        private void DeselectAllTableRows() {
            Tables.ForEach(t => t.DeselectAllRows());
        }

        public ItemTablesViewModel(
                IList<ReportToolTable> tables, 
                ConnectedProperties parentSelection, 
                bool isLockable, 
                bool isLocked) {
            IsLockable = isLockable;
            IsLocked = isLocked;
            Tables = tables
                     .Select(t => new ReportToolSettingTableViewModel(t, parentSelection, isLockable, isLocked))
                     .ToList();

            _parentSelection = parentSelection;
            // This ties the parent's update back to this checkbox, so a selection change in any
            // connected view model refreshes SelectAllRows.
            _parentSelection.RegisterUpdateAction(() => RaisePropertyChanged(() => SelectAllRows));

            // Column selection gets its own channel, so toggling a column does not fire the
            // row-selection actions.
            var columnSelection = new ConnectedProperties();
            columnSelection.RegisterUpdateAction(UpdateColumnSelection);

            // Column count and headings come from tables[0] only, so tables must not be empty, and
            // the other tables are assumed to have the same column layout. Each label joins the
            // major and minor heading with a space, for example "A" and "B" give "A B".
            SelectableColumns =
                Enumerable.Range(0, tables[0].ColumnCount)
                          .Select(index => 
                                    new SelectableColumnViewModel(
                                            tables, 
                                            index, 
                                            $"{tables[0].MajorHeading(index)} {tables[0].MinorHeading(index)}", 
                                            columnSelection,
                                            isLockable, 
                                            isLocked))
                          .ToList();
        }

        /// <summary>
        /// This runs through columnSelection whenever a SelectableColumnViewModel triggers it, so
        /// every table re-evaluates which columns it shows.
        /// </summary>
        private void UpdateColumnSelection() {
            Tables.ForEach(t => t.UpdateVisibleColumns());
        }
    }
}
