/*
 * Offers the choices for data labels and keeps the chosen column source in the DataLabelsModel.
 * DataLabelSelection pairs a display name with a column source, and a shared None entry holds no
 * source. DataLabelsViewModel fills AvailableSelections from the model's available sources and
 * re-synchronizes it when told they changed. When the chosen source is no longer offered, it
 * resets the selection. Every real change of selection invokes the supplied callback.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class DataLabelSelection
    {
        /// <summary>
        /// Shared instance returned for a null source, so every null-valued choice built here is
        /// this one object.
        /// </summary>
        public static readonly DataLabelSelection None = new("None", null);

        public string Name { get; }
        public CurveSourceColumnModel? Value { get; }

        public DataLabelSelection(string name, CurveSourceColumnModel? value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Two selections are equal when their names match exactly and their values are equal per
        /// object.Equals, which also counts two nulls as equal.
        /// </summary>
        protected bool Equals(DataLabelSelection other)
        {
            if (!Name.Equals(other.Name))
                return false;
            return Equals(Value, other.Value);
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The runtime types must match exactly, so a subclass instance never equals a
            // base-class instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals((DataLabelSelection) obj);
        }

        public override int GetHashCode()
        {
            // Hashes only the name, which stays consistent with Equals because equal selections
            // always have equal names.
            return Name.GetHashCode();
        }
    }

    public class DataLabelsViewModel : PropertyChangedNotifier
    {
        private readonly DataLabelsModel _model;
        private readonly ConcentrationColumnDisplayNames _displayNames;
        private readonly DataLabelSelectedCallback _callback;
        private readonly IGxPFeature _gxPFeature;

        public CurveSourceColumnModel Selected
        {
            get => _model.Selected!;
            set
            {
                // Assigning the current source does nothing, so the callback fires only on actual
                // changes.
                if (_model.Selected == value)
                {
                    return;
                }
                _model.Selected = value;
                _callback();
                RaisePropertyChanged(() => Selected);
            }
        }

        public ObservableCollection<DataLabelSelection> AvailableSelections { get; } = new();

        public DataLabelsViewModel(DataLabelsModel model, ConcentrationColumnDisplayNames displayNames,
            DataLabelSelectedCallback callback,
            IGxPFeature gxPFeature)
        {
            _model = model;
            _displayNames = displayNames;
            _callback = callback;

            // The None entry is added first, then the collection is synchronized with the model's
            // sources.
            PopulateAvailableSelections();
            _gxPFeature = gxPFeature;
        }

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        private void PopulateAvailableSelections()
        {
            AvailableSelections.Add(DataLabelSelection.None);
            UpdateAvailableSelections();
        }

        public void AvailableSelectionsChanged()
        {
            UpdateAvailableSelections();
        }

        private void UpdateAvailableSelections()
        {
            // The current selection is checked against the new source list before the collection
            // is synchronized.
            var availableSelections = _model.AvailableDataLabelSources().ToList();

            var selectionUnavailable = !availableSelections.Contains(Selected);

            // CreateSelectionChoice is passed as the item factory and each item's Value as its
            // key.
            ObservableCollectionSynchronizer.Synchronize(AvailableSelections, availableSelections,CreateSelectionChoice, vm => vm.Value);
            // Example: if the selected column is no longer among the sources, Contains is false
            // and the setter assigns the None entry's value, which runs the callback and raises
            // PropertyChanged.
            if (selectionUnavailable)
            {
                Selected = DataLabelSelection.None.Value!;
            }
        }

        private DataLabelSelection CreateSelectionChoice(CurveSourceColumnModel? model)
        {
            if (model == null)
                return DataLabelSelection.None;
            // The display name comes from the data-label text lookup for the model's Source.
            return new DataLabelSelection(_displayNames.FindDataLabelsText(model.Source), model);
        }
    }
}
