/*
 * Presents the choice of which curve source column labels a plot's data points. The list of
 * choices starts with a None entry and is kept in step with the sources the model reports. Setting
 * Selected writes straight into the model and notifies both bindings and the callback. Choices
 * compare by their source column only, so a freshly created None equals any other None.
 */
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class DataLabelsViewModel : PropertyChangedNotifier
    {
        private readonly DataLabelsModel _model;
        private readonly IDataLabelsViewModelCallback _callback;

        private readonly IGxPFeature _gxPFeature;

        /// <summary>
        /// Read live from the feature object on each get; this class raises no change notification
        /// for it.
        /// </summary>
        public bool IsLocked
        {
            get { return _gxPFeature.IsLocked; }
        }

        public bool IsLockable
        {
            get { return _gxPFeature.IsLockable; }
        }

        private readonly PlotCurvePointSourceDisplayNames _displayNames;

        public CurveSourceColumnModel Selected
        {
            get
            {
                return _model.SelectedDataLabel;
            }
            set
            {
                // The equality guard skips the model write, the notification and the callback when
                // the same source is set again.
                if (Equals(_model.SelectedDataLabel, value)) return;
                // The model is updated before anyone is notified, so handlers reading Selected or
                // the model see the new value.
                _model.SelectedDataLabel = value;
                RaisePropertyChanged(() => Selected);
                _callback.DataLabelSelectionChanged();
            }
        }

        public ObservableCollection<DataLabelSelection> AvailableSelections { get; } = new ObservableCollection<DataLabelSelection>();

        public DataLabelsViewModel(DataLabelsModel model, IDataLabelsViewModelCallback callback, IGxPFeature gxPFeature, PlotCurvePointSourceDisplayNames displayNames)
        {
            _model = model;
            _callback = callback;
            _gxPFeature = gxPFeature;
            _displayNames = displayNames;
            // None is added before the first sync; its key is a null Value.
            AvailableSelections.Add(DataLabelSelection.None);
            UpdateAvailableSelections();
        }

        public void UpdateAvailableSelections()
        {
            // Entries are matched by their Value through the key selector, and new ones are built
            // by CreateSelectionChoice.
            ObservableCollectionSynchronizer.Synchronize(AvailableSelections, _model.AvailableDataLabelSources(),CreateSelectionChoice,vm=>vm.Value);
        }

        private DataLabelSelection CreateSelectionChoice(CurveSourceColumnModel model)
        {
            // A null source maps to the None choice, so a null in the model's list produces a None
            // entry rather than a labelled one.
            if(model == null)
                return DataLabelSelection.None;

            return new DataLabelSelection(_displayNames.FindDataLabelsText(model.Source),model);
        }
    }

    public class DataLabelSelection : PropertyChangedNotifier
    {
        public static DataLabelSelection None
        {
            get
            {
                // A new instance is created on every get; comparisons still work because equality
                // ignores Text and instance identity.
                return new DataLabelSelection("None", null);
            }
        }

        public string Text { get; }

        public CurveSourceColumnModel Value { get; }

        public DataLabelSelection(string text, CurveSourceColumnModel value)
        {
            Text = text;
            Value = value;
        }
        
        protected bool Equals(DataLabelSelection other)
        {
            return Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type check means a derived selection never equals a base one, even when
            // both hold the same Value.
            if (obj.GetType() != GetType()) return false;
            return Equals((DataLabelSelection) obj);
        }

        public override int GetHashCode()
        {
            // A null Value hashes to 0, which matches Equals treating all null-valued selections
            // as equal.
            return Value?.GetHashCode() ?? 0;
        }
    }
}
