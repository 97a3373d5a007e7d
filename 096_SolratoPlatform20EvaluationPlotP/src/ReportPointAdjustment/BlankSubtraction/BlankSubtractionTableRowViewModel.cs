/*
 * Presents one row of the blank subtraction table, exposing its channel, flow cell, ligand and
 * selections from a BlankSubtractionTableRowModel. A setter writes to the model only when the
 * value actually changes. The blank and subtraction type setters also tell the row selection
 * listener about the change before they raise their own property notification. The lock flags are
 * read live from the GxP feature.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionTableRowViewModel : PropertyChangedNotifier
    {
        private readonly BlankSubtractionTableRowModel _model;
        private readonly IBlankReportPointRowSelectionChanged _rowSelectionChanged;
        private readonly IGxPFeature _gxPFeature;

        public bool IsLocked
        {
            // No change notification is raised for this, so a binding sees a new lock state only
            // when it reads the value again.
            get { return _gxPFeature.IsLocked; }
        }

        public bool IsLockable
        {
            get { return _gxPFeature.IsLockable; }
        }

        public BlankSubtractionTableRowViewModel(BlankSubtractionTableRowModel model, IBlankReportPointRowSelectionChanged rowSelectionChanged, IGxPFeature gxPFeature)
        {
            _model = model;
            _rowSelectionChanged = rowSelectionChanged;
            _gxPFeature = gxPFeature;
        }

        public string Channel
        {
            // The channel is formatted with the invariant culture, so its text does not depend on
            // the user's locale.
            get { return _model.Channel.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        public string SelectedCurve
        {
            get { return _model.CurveSelection; }
            // Unlike the blank and subtraction type setters, this one does not notify the row
            // selection listener.
            set
            {
                if(_model.CurveSelection != value)
                {
                    _model.CurveSelection = value;
                    RaisePropertyChanged(() => SelectedCurve);
                }
            }
        }

        public string FlowCell
        {
            get { return FlowCellDisplayName.ToDisplayName(_model.FlowCell); }
        }

        public string Ligand 
        {
            get { return _model.Ligand; }
        }
        
        public List<ListItemControlType> BlankList 
        {
            get { return _model.BlanksList; }
        }
        public ListItemControlType SelectedBlank 
        {
            get { return _model.SelectedBlank; }
            set
            {
                // object.Equals is used here, so a null on either side compares without throwing.
                if (!Equals(_model.SelectedBlank, value))
                {
                    _model.SelectedBlank = value;

                    // The listener is told about the change before the property notification is
                    // raised, so table-level handlers run before the view refreshes.
                    _rowSelectionChanged.RowSelectedBlankChanged();
                    RaisePropertyChanged(()=>SelectedBlank);
                }
            }
        }

        public List<BlankSubtractionType> SubtractionTypesList
        {
            get
            {
                // This list is static and shared by all rows.
                return BlankSubtractionTableRowModel.SubtractionTypesList;
            }
        }
        public BlankSubtractionType SelectedSubtractionType 
        {
            get { return _model.SelectedSubtractionType; }
            set
            {
                if (_model.SelectedSubtractionType != value)
                {
                    _model.SelectedSubtractionType = value;
                    _rowSelectionChanged.RowSelectedSubtractionTypeChanged();
                    RaisePropertyChanged(()=>SelectedSubtractionType);
                }
            }
        }
    }
}
