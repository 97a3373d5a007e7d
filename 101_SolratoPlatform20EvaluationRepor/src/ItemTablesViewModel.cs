/*
 * Wraps several report tables in one view model with a tri-state select-all over their rows and
 * one shared set of column toggles. Setting SelectAllRows updates every table and triggers the
 * parent ConnectedProperties, whose registered callback re-raises SelectAllRows here. Column
 * toggles use a private ConnectedProperties whose only callback makes every table refresh its
 * visible columns.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
        public class ItemTablesViewModel : PropertyChangedNotifier
        {
            private readonly ConnectedProperties _parentSelection;
            public bool IsLockable { get; }
            public bool IsLocked { get; }
            public List<ReportToolSettingTableViewModel> Tables { get; }

            public List<SelectableColumnViewModel> SelectableColumns { get; }

            /// <summary>
            /// Null is ignored; true or false applies to every row of every table.
            /// </summary>
            public bool? SelectAllRows
            {
                get { return CurrentTableRowSelectionState().AsBool(); }
                set
                {
                    if (!value.HasValue) return;
                    if (value.Value)
                        SelectAllTableRows();
                    else
                        DeselectAllTableRows();
                    _parentSelection.TriggerUpdate();
                }
            }

            /// <summary>
            /// All only when every table reports All, None only when every table reports None; any
            /// mix, such as one All and one None, gives Some. With no tables both checks pass and
            /// the result is All.
            /// </summary>
            private SelectionState CurrentTableRowSelectionState()
            {
                if (Tables.All(t => t.CurrentSelectionState() == SelectionState.All))
                    return SelectionState.All;
                if (Tables.All(t => t.CurrentSelectionState() == SelectionState.None))
                    return SelectionState.None;
                return SelectionState.Some;
            }

            private void SelectAllTableRows()
            {
                Tables.ForEach(t => t.SelectAllRows());
            }
            private void DeselectAllTableRows()
            {
                Tables.ForEach(t => t.DeselectAllRows());
            }

            public ItemTablesViewModel(IList<ReportToolTable> tables, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
            {
                IsLockable = isLockable;
                IsLocked = isLocked;
                Tables = tables.Select(t => new ReportToolSettingTableViewModel(t, parentSelection, isLockable, isLocked)).ToList();
                _parentSelection = parentSelection;
                // Runs on every trigger of the parent, including triggers from other lists sharing
                // it, so the aggregate state is re-read.
                _parentSelection.RegisterUpdateAction(() =>RaisePropertyChanged(() => SelectAllRows));

                ConnectedProperties columnSelection = new ConnectedProperties();
                columnSelection.RegisterUpdateAction(UpdateColumnSelection);

                // Column count and headings ("major minor") come from the first table, so tables
                // must hold at least one entry; each column model gets every table plus its column
                // index.
                SelectableColumns = Enumerable.Range(0, tables[0].ColumnCount).Select(index =>new SelectableColumnViewModel(tables, index,
                    $"{tables[0].MajorHeading(index)} {tables[0].MinorHeading(index)}", columnSelection, isLockable, isLocked)
                ).ToList();
            }

            private void UpdateColumnSelection()
            {
                Tables.ForEach(t => t.UpdateVisibleColumns());
            }
        }
        
}
