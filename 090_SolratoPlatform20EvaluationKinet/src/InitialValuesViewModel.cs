/*
 * Presents an editable table of fit-model initial values for the last selected series and pushes
 * each edit to the model and, through a callback, to the series being recalculated.
 * UpdateInitialValueTable rebuilds the table from the selected series' current fit models,
 * filtered by kinetics or affinity purpose, and subscribes to each row; DisposeInitialValueTable
 * unsubscribes and clears it. A row change runs UpdateAtInitialValueChanged, which applies the
 * value to the callback's series and then asks the callback to update them. The error flag is
 * derived from the table on every read.
 */
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class InitialValuesViewModel : NotExpandableSettingItemViewModelBase, IInitialValueCallback
    {
        private readonly KineticsAffinityModel _model;
        private readonly IInitialValuesViewModelCallback _callback;
        private bool _initialValuesExpanded;

        public InitialValueTableViewModel InitialValueTable { get; private set; }

        public bool IsFitModelsEnabled
        {
            get { return _callback.IsFitModelsEnabled; }
        }

        /// <summary>
        /// The setter also raises HasInitialValueErrors, so views bound to the error flag re-read
        /// it whenever the panel is opened or closed.
        /// </summary>
        public override bool IsExpanded
        {
            get { return _initialValuesExpanded; }
            set
            {
                _initialValuesExpanded = value;
                RaisePropertyChanged(() => HasInitialValueErrors);
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        public bool HasInitialValueErrors
        {
            // Recomputed on every read; it is false when there is no table.
            get { return !CheckInitialValueCorrectness(); }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Binding from view.")]
        public string InitialValuesErrorToolTip
        {
            get { return "Initial values contains errors"; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Binding from view.")]
        public string InitialValueEditInformationText
        {
            get { return "Changes apply to selected series with the same fit model"; }
        }

        /// <summary>
        /// A missing table counts as correct, so having no selected series shows no error.
        /// </summary>
        public bool CheckInitialValueCorrectness()
        {
            var returner = InitialValueTable == null || InitialValueTable.CheckIfAllInitialValuesOk();
            return returner;
        }

        public InitialValuesViewModel(KineticsAffinityModel model, IInitialValuesViewModelCallback callback)
        {
            _model = model;
            _callback = callback;
        }

        internal void UpdateInitialValueTable()
        {
            // Disposing first detaches the handlers from the old rows, so edits on them no longer
            // reach UpdateAtInitialValueChanged.
            DisposeInitialValueTable();

            if (_model.LastSelectedSeriesModel != null)
            {
                // The rows of all current fit models are flattened lazily into one sequence.
                var tableRowModels = _callback.LastSelectedSeriesViewModel.CurrentFitModelViewModels
                                              .SelectMany(
                                                  fitModelViewModel =>
                                                  fitModelViewModel.InitialValueTable.Items);
                // An Affinity series keeps only affinity rows and a Kinetics series only kinetics
                // rows; any other purpose value keeps the rows of both.
                if (_model.LastSelectedSeriesModel.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity)
                {
                    tableRowModels = tableRowModels.Where(
                        fitModelViewModel => fitModelViewModel.FitPurpose == FitPurpose.Affinity);
                }

                if (_model.LastSelectedSeriesModel.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics)
                {
                    tableRowModels = tableRowModels.Where(
                        fitModelViewModel => fitModelViewModel.FitPurpose == FitPurpose.Kinetics);
                }

                InitialValueTable = new InitialValueTableViewModel(tableRowModels, _model.GxPFeature, this);

                // Subscribes to the table's items, not to the source rows, so the handler sees
                // whatever rows the table exposes.
                foreach (var initialValueTableRowViewModel in InitialValueTable.Items)
                {
                    initialValueTableRowViewModel.PropertyChanged += InitialValueTableRow_PropertyChanged;
                }
            }

            // These notifications are raised even when no series is selected, so bindings also see
            // the table become null.
            RaisePropertyChanged(() => InitialValueTable);
            RaisePropertyChanged(() => HasInitialValueErrors);
            RaisePropertyChanged(() => IsFitModelsEnabled);
        }

        /// <summary>
        /// Reacts to a change of any property of a row, not a named one. Changes made while the row
        /// updates its start value from a selected option index are skipped.
        /// </summary>
        private void InitialValueTableRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var initialValueTableRowViewModel = (InitialValueTableRowViewModel) sender;
            if (!initialValueTableRowViewModel.IsUpdatingStartValueFromSelectedOptionIndex)
            {
                UpdateAtInitialValueChanged(initialValueTableRowViewModel);
            }
        }

        internal void DisposeInitialValueTable()
        {
            if (InitialValueTable == null)
            {
                return;
            }

            foreach (var initialValueTableRowViewModel in InitialValueTable.Items)
            {
                initialValueTableRowViewModel.PropertyChanged -= InitialValueTableRow_PropertyChanged;
            }

            InitialValueTable = null;
        }

        /// <summary>
        /// Raises a change for the constant edit text so its binding re-reads it.
        /// </summary>
        public void UpdateSelectedSeriesCountDisplay()
        {
            RaisePropertyChanged(() => InitialValueEditInformationText);
        }

        private void UpdateAtInitialValueChanged(InitialValueTableRowViewModel initialValueTableRowViewModel)
        {
            var seriesForRecalculation = _callback.GetSeriesForRecalculation();

            // Evaluated before ApplyInitialValue, so it reflects whether any series had an
            // affinity or kinetics fit before this edit. Example: with two series and no fits, the
            // value is applied and the Kd-specific callback runs, but the general update is
            // skipped.
            bool fitsExisting =
                seriesForRecalculation.Any(
                    s => s.FitExistsAffinity || s.FitExistsKinetics);

            KineticsAffinityModel.ApplyInitialValue(
                seriesForRecalculation,
                initialValueTableRowViewModel.FitPurpose,
                initialValueTableRowViewModel.FitModelName,
                initialValueTableRowViewModel.Model);

            // Runs for every edit, before the early return, so it does not depend on existing
            // fits.
            _callback.UpdateAtInitialValueChangedForKdFittedRmaxDividedByKdConstantRmax(seriesForRecalculation);

            if (!fitsExisting)
            {
                return;
            }

            _callback.UpdateAtInitialValueChanged(seriesForRecalculation);
        }

        public void InitialValueUpdated()
        {
            _callback.InitialValueUpdated();
        }

        /// <summary>
        /// Raises notifications only; unlike UpdateInitialValueTable, it does not rebuild the
        /// table.
        /// </summary>
        public void RefreshInitialValueTable()
        {
            RaisePropertyChanged(()=>IsFitModelsEnabled);
            RaisePropertyChanged(()=>InitialValueTable);
        }
    }
}
