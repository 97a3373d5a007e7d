/*
 * Wraps a BlankSubtractionTableSelectionModel as the table-wide selection for blank subtraction,
 * exposing its lists and selected values and reporting each real change. Each setter writes the
 * model first, then calls the IBlankReportPointTableSelectionChanged listener, then raises the
 * property change, so the listener already sees the new model value.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionTableSelectionViewModel : PropertyChangedNotifier
    {
        private readonly BlankSubtractionTableSelectionModel _model;
        private readonly IBlankReportPointTableSelectionChanged _tableSelectionChanged;
        private readonly IGxPFeature _gxPFeature;

        /// <summary>
        /// Lock state is read from the GxP feature on every access; this class raises no change
        /// notification for it.
        /// </summary>
        public bool IsLocked { get { return _gxPFeature.IsLocked; } }
        public bool IsLockable { get { return _gxPFeature.IsLockable; } }

        public BlankSubtractionTableSelectionViewModel(BlankSubtractionTableSelectionModel model, IBlankReportPointTableSelectionChanged tableSelectionChanged, IGxPFeature gxPFeature)
        {
            // Only model is checked here. tableSelectionChanged and gxPFeature are stored as
            // given, and the setters call tableSelectionChanged on every change.
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
            _tableSelectionChanged = tableSelectionChanged;
            _gxPFeature = gxPFeature;
        }
        
        public IEnumerable<ListItemControlType> BlankList { get { return _model.BlanksList; } }
        
        public ListItemControlType SelectedBlank
        {
            get { return _model.SelectedBlank; }
            set
            {
                // object.Equals handles null on either side, so clearing a selection that is
                // already null does nothing and fires nothing.
                if (Equals(value, _model.SelectedBlank))
                    return;

                _model.SelectedBlank = value;
                _tableSelectionChanged.TableSelectedBlankChanged();
                RaisePropertyChanged(() => SelectedBlank);
            }
        }

        public IEnumerable<BlankSubtractionType> SubtractionTypesList { get { return _model.SubtractionTypesList; } }
        
        public BlankSubtractionType? SelectedSubtractionType
        {
            get { return _model .SelectedSubtractionType; }
            set
            {
                // This is a nullable comparison: null equals null and never equals a value, so
                // setting null over a value counts as a change.
                if (value == _model.SelectedSubtractionType)
                    return;

                _model.SelectedSubtractionType = value;
                _tableSelectionChanged.TableSelectedSubtractionTypeChanged();
                RaisePropertyChanged(() => SelectedSubtractionType);
            }
        }
    }
}
