/*
 * Presents the data-label choice for the on/off rate map. It holds a list of selectable
 * result-table columns that begins with a "None" entry, plus the current selection, which is
 * stored on the model rather than here. The list is filled in the constructor and re-synchronized
 * from the model's available sources each time AvailableSelectionsChanged is called. Setting
 * Selected writes to the model, raises a change notification and then informs the callback.
 * IsLocked and IsLockable forward the GxP feature's state.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using Solrato.Platform20.Common.Collections;
    using Solrato.Platform20.Common.PropertyChangedSupport;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
    using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

    public class DataLabelsViewModel : PropertyChangedNotifier
    {
        private readonly DataLabelsModel _model;
        private readonly IDataLabelsViewModelCallback _callback;
        private readonly IGxPFeature _gxPFeature;

        public bool IsLocked
        {
            get { return _gxPFeature.IsLocked; }
        }

        public bool IsLockable
        {
            get { return _gxPFeature.IsLockable; }
        }

        public IResultTableColumn Selected
        {
            get
            {
                return _model.SelectedDataLabel;
            }

            set
            {
                // object.Equals treats two nulls as equal, so re-setting the same column, or null
                // over null, returns before any notification or callback.
                if (object.Equals(_model.SelectedDataLabel, value))
                {
                    return;
                }

                _model.SelectedDataLabel = value;
                RaisePropertyChanged(() => Selected);
                // The callback runs only after the model holds the new value, so it can read the
                // new selection back from the model.
                _callback.DataLabelSelectionChanged();
            }
        }

        public ObservableCollection<DataLabelSelection> AvailableSelections { get; } = new ObservableCollection<DataLabelSelection>();

        public DataLabelsViewModel(DataLabelsModel model, IDataLabelsViewModelCallback callback, IGxPFeature gxPFeature)
        {
            _model = model;
            _callback = callback;
            _gxPFeature = gxPFeature;
            // The list is built during construction, so the model must already be able to report
            // its available sources.
            PopulateAvailableSelections();
        }

        private void PopulateAvailableSelections()
        {
            // The None entry is added before the first synchronization.
            AvailableSelections.Add(DataLabelSelection.CreateNone());
            UpdateAvailableSelections();
        }

        public void AvailableSelectionsChanged()
        {
            UpdateAvailableSelections();
        }

        private void UpdateAvailableSelections()
        {
            // Synchronize gets the model's current sources, a factory that turns a source into an
            // entry, and the Source of an existing entry as its key. AvailableSelections is
            // updated in place; it is never replaced, because the property has only a getter.
            ObservableCollectionSynchronizer.Synchronize(AvailableSelections, _model.AvailableDataLabelSources(), SourceToViewModel, vm => vm.Source);
        }

        /// <summary>
        /// A null source becomes a fresh None entry, which compares equal to any other None entry
        /// because DataLabelSelection equality looks only at Source.
        /// </summary>
        private static DataLabelSelection SourceToViewModel(IResultTableColumn source)
        {
            if (source == null)
            {
                return DataLabelSelection.CreateNone();
            }

            return new DataLabelSelection(FindDataLabelsText(source), source);
        }

        /// <summary>
        /// Fit-model parameter and U-value columns are prefixed with their model name. For example,
        /// ModelName "1:1" and a column name "ka" give "1:1 ka". Other columns use the plain column
        /// name, and null gives the None text.
        /// </summary>
        internal static string FindDataLabelsText(IResultTableColumn source)
        {
            if (source == null)
            {
                return DataLabelSelection.CreateNone().Text;
            }

            switch (source)
            {
                case FitModelParameterColumn fitModelParameterColumn:
                    return $"{fitModelParameterColumn.ModelName} {ResultTableColumnDisplayStrings.ColumnName(source)}";
                case UValueColumn uValueColumn:
                    return $"{uValueColumn.ModelName} {ResultTableColumnDisplayStrings.ColumnName(source)}";
                default:
                    return ResultTableColumnDisplayStrings.ColumnName(source);
            }
        }
    }

    /// <summary>
    /// Pairs display text with a result-table column. Equality and the hash code use only Source,
    /// so entries with different text but the same column are equal, and every None entry (null
    /// Source) equals every other and hashes to 0.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "#59940")]
    public class DataLabelSelection : PropertyChangedNotifier
    {
        public static DataLabelSelection CreateNone()
        {
            return new DataLabelSelection("None", null);
        }

        public string Text { get; }

        public IResultTableColumn Source { get; }

        public DataLabelSelection(string text, IResultTableColumn source)
        {
            Text = text;
            Source = source;
        }

        protected bool Equals(DataLabelSelection other)
        {
            return object.Equals(Source, other.Source);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so a subclass instance never equals a base-class
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DataLabelSelection)obj);
        }

        public override int GetHashCode()
        {
            return Source?.GetHashCode() ?? 0;
        }
    }
}
