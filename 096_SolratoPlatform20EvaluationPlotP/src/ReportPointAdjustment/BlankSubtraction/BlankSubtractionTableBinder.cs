/*
 * Keeps a blank subtraction table's per-row choices and its table-wide choice in step, in both
 * directions. Row notifications (RowSelectedBlankChanged, RowSelectedSubtractionTypeChanged)
 * recompute the table value from all rows. Table notifications (TableSelectedBlankChanged,
 * TableSelectedSubtractionTypeChanged) push the table value into every row that offers it. Each
 * pass runs inside InvokeWithListenersTurnedOff, whose shared _enableListeners flag makes any call
 * back into the binder during a pass get ignored instead of starting a second pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionTableBinder: IBlankReportPointRowSelectionChanged
    {
        /// <summary>
        /// The rows are held by reference; each pass reads and writes them, but the binder never
        /// adds or removes rows.
        /// </summary>
        private readonly IReadOnlyCollection<BlankSubtractionTableRowViewModel> _rowViewModels;

        private readonly BlankSubtractionTableSelectionViewModel _selectionViewModel;
        /// <summary>
        /// False only while a pass runs; it is the gate that drops reentrant calls.
        /// </summary>
        private bool _enableListeners = true;

        public BlankSubtractionTableBinder(IReadOnlyCollection<BlankSubtractionTableRowViewModel> rowViewModels, 
            BlankSubtractionTableSelectionViewModel selectionViewModel)
        {
            _rowViewModels = rowViewModels;
            _selectionViewModel = selectionViewModel;
        }

        public void RowSelectedBlankChanged()
        {
            BlankSubtractionTableRowViewModel_SelectedBlank();
        }

        public void RowSelectedSubtractionTypeChanged()
        {
            BlankSubtractionTableRowViewModel_SelectedSubtractionType();
        }

        private void BlankSubtractionTableRowViewModel_SelectedBlank()
        {
            InvokeWithListenersTurnedOff(() =>
                {
                   // Example: rows with blanks A, A, B give the distinct list {A, B}, so the table
                   // shows null. If every row has A, the table shows A. With no rows the list is
                   // empty and the table also gets null.
                   var selections = _rowViewModels.Select(vm => vm.SelectedBlank).Distinct().ToList();
                   // If the table's SelectedBlank setter calls back into
                   // TableSelectedBlankChanged, the guard makes that call return at once, so the
                   // rows are not rewritten from the value just computed.
                   _selectionViewModel.SelectedBlank = selections.Count == 1 ? selections[0] : null; 
                }
                );
        }

        private void BlankSubtractionTableRowViewModel_SelectedSubtractionType()
        {
            InvokeWithListenersTurnedOff(() =>
                                         {
                                             // The same rule as for blanks applies: one type
                                             // shared by all rows becomes the table value, while
                                             // mixed types or no rows give null.
                                             var types = _rowViewModels.Select(vm => vm.SelectedSubtractionType).Distinct().ToList();
                                             _selectionViewModel.SelectedSubtractionType = types.Count == 1 ? types[0] : null;
                                         }
            );
        }

        public void TableSelectedBlankChanged()
        {
            BlankSubtractionTableSelectionViewModel_SelectedBlank();
        }

        public void TableSelectedSubtractionTypeChanged()
        {
            BlankSubtractionTableSelectionViewModel_SelectedSubtractionType();
        }

        private void BlankSubtractionTableSelectionViewModel_SelectedBlank()
        {
            ListItemControlType blank = _selectionViewModel.SelectedBlank;
            InvokeWithListenersTurnedOff(() =>
                                         {
                                             bool allRowsSelected = true;
                                             foreach (BlankSubtractionTableRowViewModel row in _rowViewModels)
                                             {
                                                 // Only rows whose BlankList holds the chosen blank
                                                 // are changed; other rows keep their current blank.
                                                 if (row.BlankList.Contains(blank))
                                                 {
                                                     row.SelectedBlank = blank;                                                     
                                                 }
                                                 else
                                                 {
                                                     allRowsSelected = false;
                                                 }
                                             }

                                             // If any row could not take the blank, the table
                                             // value is cleared so it does not show a value the
                                             // rows do not share. For example, with three rows
                                             // where one lacks blank B, two rows end on B and the
                                             // table ends on null.
                                             if (!allRowsSelected)
                                                 _selectionViewModel.SelectedBlank = null;
                                         } );//end invoker
        }

        private void BlankSubtractionTableSelectionViewModel_SelectedSubtractionType()
        {
            BlankSubtractionType? subtractionType = _selectionViewModel.SelectedSubtractionType;
            InvokeWithListenersTurnedOff(() =>
                                         {
                                             // A null table type, such as the one set when rows
                                             // disagree, leaves every row unchanged.
                                             if (!subtractionType.HasValue)
                                                 return;
                                             bool allRowsSelected = true;
                                             foreach (BlankSubtractionTableRowViewModel row in _rowViewModels)
                                             {
                                                 if (row.SubtractionTypesList.Contains(subtractionType.Value))
                                                 {
                                                     row.SelectedSubtractionType = subtractionType.Value;
                                                 }
                                                 else
                                                 {
                                                     allRowsSelected = false;
                                                 }
                                             }

                                             if (!allRowsSelected)
                                                 _selectionViewModel.SelectedSubtractionType = null;
                                         });//end invoker

        }

        /// <summary>
        /// Runs the action with _enableListeners set to false, and does nothing when the flag is
        /// already false, so nested calls made during the action are dropped silently. The finally
        /// block restores the flag even if the action throws, so one failed pass does not disable
        /// the binder for good.
        /// </summary>
        private void InvokeWithListenersTurnedOff(Action action)
        {
            if (!_enableListeners)
                return;

            _enableListeners = false;
            try
            {
                action();
            }
            finally
            {
                _enableListeners = true;
            }
        }
    }
}
