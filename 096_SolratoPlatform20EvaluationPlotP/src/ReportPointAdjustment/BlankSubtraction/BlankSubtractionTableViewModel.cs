/*
 * Builds the blank subtraction table from a BlankSubtractionTableModel, creating one row view
 * model for each model row, plus a selection view model and a binder that links the rows to it.
 * Table-level blank and subtraction type changes go through the binder. A property change on the
 * currently selected row is re-raised as a SelectedRow change, which is what the dialog listens
 * to.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionTableViewModel : ValidatingViewModel, IBlankReportPointTableSelectionChanged
    {
        private readonly BlankSubtractionTableModel _model;

        public BlankSubtractionTableSelectionViewModel Selection { get; private set; }

        private BlankSubtractionTableBinder _rowBinder;

        public List<BlankSubtractionTableRowViewModel> Items { get; } = new List<BlankSubtractionTableRowViewModel>();

        public BlankSubtractionTableViewModel(BlankSubtractionTableModel model, IGxPFeature gxPFeature)
        {
            _model = model;
            // The order matters here. The binder needs Selection, and the rows need the binder, so
            // reordering these steps would pass null.
            InitializeTableSelectionViewModel(gxPFeature);
            InitializeRowBinder();
            InitializeTableRowViewModels(gxPFeature);
        }

        private void InitializeTableSelectionViewModel(IGxPFeature gxPFeature)
        {
            var selectionModel = new BlankSubtractionTableSelectionModel(_model);
            Selection = new BlankSubtractionTableSelectionViewModel(selectionModel, this, gxPFeature);
        }

        private void InitializeTableRowViewModels(IGxPFeature gxPFeature)
        {
            foreach (var rowModel in _model.Items)
            {
                var tableRowViewModel = new BlankSubtractionTableRowViewModel(rowModel, _rowBinder, gxPFeature);
                tableRowViewModel.PropertyChanged += TableRowSelectionChanged;
                Items.Add(tableRowViewModel);
            }
        }

        private void InitializeRowBinder()
        {
            // The binder receives the Items list while it is still empty, and it is the same list
            // that the rows are added to afterwards.
            _rowBinder = new BlankSubtractionTableBinder(Items, Selection);
        }

        public void TableRowSelectionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // SelectedRowIndex must be a valid index into Items here. Changes from any other row
            // are ignored, so only edits to the selected row cause the charts to redraw.
            if (sender != null && sender.Equals(Items[SelectedRow]))
            {
                RaisePropertyChanged(() => SelectedRow);
            }
        }

        public int SelectedRow
        {
            get 
            {
                return _model.SelectedRowIndex;
            }
            set 
            {
                // Setting the current index again does nothing and raises no notification.
                if(_model.SelectedRowIndex == value)
                {
                    return;
                }
                _model.SelectedRowIndex = value;
                RaisePropertyChanged(() => SelectedRow);
            }
        }
        
        public void TableSelectedBlankChanged()
        {
            _rowBinder.TableSelectedBlankChanged();
        }

        public void TableSelectedSubtractionTypeChanged()
        {
            _rowBinder.TableSelectedSubtractionTypeChanged();
        }
    }
}
