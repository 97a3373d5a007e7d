/*
 * Backs the fit-model settings panel for kinetics and affinity evaluation. It reads state from the
 * shared KineticsAffinityModel, mostly its LastSelectedSeriesModel, and asks the
 * IFitModelsViewModelCallback which series to act on and what to refresh afterwards. A chosen fit
 * model name is turned into an identifier and applied to every series the callback returns for
 * recalculation. Constant Rmax text is validated and kept as a double, then applied to the
 * selected series once their molecular weights are all known. Outside code calls the public Update
 * methods to raise change notifications. UpdateWorkspace creates the affinity range view model and
 * reloads the Rmax values, and DisposeAffinityRangeSettingsViewModel undoes that subscription.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels {

    public class FitModelsViewModel : NotExpandableSettingItemViewModelBase, IAffinityRangeVisibleCallback {

        private readonly KineticsAffinityModel _model;
        private readonly IFitModelsViewModelCallback _callback;

        /// <summary>
        /// Each constant Rmax input keeps a parsed double and a text field; the getters show the
        /// text when it is non-null and otherwise format the double in the current culture.
        /// </summary>
        private double _constantRmaxResponseUnitValue;
        private string _constantRmaxResponseUnit;
        private double _constantRmaxDaltonValue;
        private string _constantRmaxDalton;

        /// <summary>
        /// Falls back to the model's DefaultPurpose when no series is selected, so the visibility
        /// flags below still resolve.
        /// </summary>
        private KineticsAffinityPurpose KineticsAffinityPurpose => _model.LastSelectedSeriesModel?.KineticsAffinityPurpose ?? _model.DefaultPurpose;
        private IDialogService DialogService { get; }
        public AffinityRangeSettingsViewModel AffinityRangeSettingsViewModel { get; set; }
        public DelegateCommand PerformCurveFitCommand { get; }
        /// <summary>
        /// Counts only series that need a fit among those the callback returns for recalculation;
        /// for example, three returned series of which two need fitting give "Perform fit [2]".
        /// </summary>
        public string PerformCurveFitButtonText => "Perform fit [" + GetSeriesForFitCalculation().Count.ToString(CultureInfo.InvariantCulture) + "]";
        public string FitButtonToolTip => _callback.CheckInitialValueCorrectness() ? "Execute fitting on selected series that are not rejected or lack existing fit" : "At least one initial value is incorrect";
        public bool KineticsSettingsVisible => KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics ||
                                               KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity;
        public bool AffinitySettingsVisible => KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
                                               KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity;

        public string KineticsFitModelText => "Kinetics fit model [" + GetSeriesForKineticsRecalculation().Count.ToString(CultureInfo.CurrentCulture) + "]";

        public IEnumerable<string> KineticsFitModelNames => _model.KineticsFitModelNames;
        public bool IsFitModelsEnabled => _callback.IsFitModelsEnabled;
        public bool IsLocked => _model.GxPFeature.IsLocked;
        public bool IsLockable => _model.GxPFeature.IsLockable;

        /// <summary>
        /// The getter tolerates no selection, but the setter needs a last selected series to
        /// convert the name into an identifier. The identifier is then applied to every series for
        /// recalculation, not only to that one.
        /// </summary>
        public string SelectedKineticsFitModelName {
            get { return _model.LastSelectedSeriesModel?.SelectedKineticsFitModelName; }
            set {
                string identifier = _model.LastSelectedSeriesModel.KineticFitModelIdentifierFromName(value);
                ApplyKineticsFitModel(identifier);
            }
        }

        public string AffinityFitModelText => "Affinity fit model [" + GetSeriesForAffinityRecalculation().Count.ToString(CultureInfo.CurrentCulture) + "]";

        public IEnumerable<string> AffinityFitModelNames {
            // Yields null rather than an empty sequence when no series is selected.
            get { return _model.LastSelectedSeriesModel?.AffinityFitModels().Select(m => m.Settings.Name); }
        }

        public string SelectedAffinityFitModelName {
            get { return _model.LastSelectedSeriesModel?.SelectedAffinityFitModelName; }
            set {
                string selectedAffinityFitModelKey = _model.LastSelectedSeriesModel.AffinityFitModelIdentifierFromName(value);
                ApplyAffinityFitModel(selectedAffinityFitModelKey);
            }
        }

        public bool ConstantRmaxSettingsVisible => _model.LastSelectedSeriesModel != null && _model.LastSelectedSeriesModel.HasConstantRmaxFitModel();

        /// <summary>
        /// Setting the text stores it first. It is applied only when the series collection exists
        /// and the recalculation set is not empty, although ApplyConstantRmax itself acts on the
        /// callback's SelectedSeriesModels.
        /// </summary>
        public string ConstantRmaxResponseUnit
        {
            get { return _constantRmaxResponseUnit ?? _constantRmaxResponseUnitValue.ToString(CultureInfo.CurrentCulture); }
            set
            {
                SetConstantRmaxResponseUnit(value);
                if (_model.VisibleAndHiddenSeriesModels != null && SelectedSeriesCount() > 0)
                {
                    ApplyConstantRmax();
                }
            }
        }

        public string ConstantRmaxDalton
        {
            get { return _constantRmaxDalton ?? _constantRmaxDaltonValue.ToString(CultureInfo.CurrentCulture); }
            set
            {
                SetConstantRmaxDalton(value);
                if (_model.VisibleAndHiddenSeriesModels != null && SelectedSeriesCount() > 0)
                {
                    ApplyConstantRmax();
                }
            }
        }

        public DelegateCommand ApplyRmaxAdjustmentCommand { get; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Binding from view.")]
        public string RmaxLigandDecayButtonText => "Adjust Rmax for ligand decay for all series";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Binding from view.")]
        public string RmaxLigandDecayCheckBoxText => "Adjustments applied";

        /// <summary>
        /// The checkbox can be changed only while adjustments are active and the GxP feature is not
        /// locked, so a user edit can only switch it off.
        /// </summary>
        public bool EnableAdjustmentForControlAdjustmentsActive => AdjustmentForControlAdjustmentsActive && !IsLocked;

        public bool AdjustmentForControlAdjustmentsActive
        {
            get => _model.RmaxModel.AdjustmentForControlModel.UseAdjustments;
            // The incoming value is not read: the setter always switches adjustments off and then
            // reapplies the stored constant Rmax to the selected series. Only after that does it
            // notify the two flags and refresh the workspace and thumbnails.
            set
            {
                _model.RmaxModel.AdjustmentForControlModel.ApplyNotUsingAdjustments();

                ApplyConstantRmaxAfterAdjustmentsChanged();

                RaisePropertyChanged(() => AdjustmentForControlAdjustmentsActive);
                RaisePropertyChanged(()=> EnableAdjustmentForControlAdjustmentsActive);
                _callback.UpdateWorkspaceAndThumbnails(_model.VisibleAndHiddenSeriesModels);
            }
        }

        public FitModelsViewModel(KineticsAffinityModel model, IDialogService dialogService, IFitModelsViewModelCallback callback) {
            DialogService = dialogService;
            _model = model;
            _callback = callback;
            // Execution is left to the callback; CanExecuteCurveFit gates it.
            PerformCurveFitCommand = new DelegateCommand(_callback.FitAllOrSelectedSeries, CanExecuteCurveFit);
            ApplyRmaxAdjustmentCommand = new DelegateCommand(ApplyRmaxAdjustment, CanApplyRmaxAdjustment);
        }

        internal bool CanApplyRmaxAdjustment() {

            // Every series, hidden ones included, must be editable under its acceptance state; an
            // empty collection passes, because All returns true.
            return _model.VisibleAndHiddenSeriesModels.All(s => AcceptanceStateHelper.IsSeriesEditable(s.AcceptanceState));
        }

        internal void ApplyRmaxAdjustment() {
            // Molecular weight is checked across all series before the dialog opens, and the user
            // is only warned when a weight is missing.
            if (!CheckIfMolecularWeightIsAvailable(_model.VisibleAndHiddenSeriesModels))
            {
                DialogService.ShowMessageBoxWarning("Rmax adjustment cannot be applied. Molecular weight is not available for all series.");
                return;
            }

            _callback.ShowApplyRmaxAdjustmentDialog();
        }

        private bool CanExecuteCurveFit() {
            // Raising the tooltip change here keeps its text in step each time the command's state
            // is queried again.
            RaisePropertyChanged(() => FitButtonToolTip);
            return (GetSeriesForFitCalculation().Any() && _callback.CheckInitialValueCorrectness());
        }

        private void SetConstantRmaxResponseUnit(string value)
        {
            // The model's response-unit limits are handed over as the validator; the parsed double
            // reaches _constantRmaxResponseUnitValue through the setter delegate.
            SetViewModelDoubleProperty(value, out _constantRmaxResponseUnit, () => ConstantRmaxResponseUnit, v => _constantRmaxResponseUnitValue = v, v => KineticsAffinityModel.ConstantRmaxResponseUnitValidationLimits().Validate(v));
        }

        private void SetConstantRmaxDalton(string value)
        {
            SetViewModelDoubleProperty(value, out _constantRmaxDalton, () => ConstantRmaxDalton, v => _constantRmaxDaltonValue = v, v => KineticsAffinityModel.ConstantRmaxDaltonValidationLimits().Validate(v));
        }

        private ReadOnlyCollection<SeriesModel> GetSeriesForFitCalculation() {
            // ToList takes a snapshot, so the count and the contents come from the same evaluation
            // of the callback's sequence.
            return _callback.GetSeriesForRecalculation().Where(s => s.IsAnyFitRequired).ToList().AsReadOnly();
        }

        private ReadOnlyCollection<SeriesModel> GetSeriesForKineticsRecalculation() {
            return _callback.GetSeriesForRecalculation().Where(s => s.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics || s.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity).ToList().AsReadOnly();
        }

        private ReadOnlyCollection<SeriesModel> GetSeriesForAffinityRecalculation() {
            return _callback.GetSeriesForRecalculation().Where(s => s.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity || s.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity).ToList().AsReadOnly();
        }

        public void UpdateUi() {
            PerformCurveFitCommand.RaiseCanExecuteChanged();

            RaisePropertyChanged(() => SelectedAffinityFitModelName);
            RaisePropertyChanged(() => SelectedKineticsFitModelName);
            RaisePropertyChanged(() => KineticsSettingsVisible);
            RaisePropertyChanged(() => AffinitySettingsVisible);
            RaisePropertyChanged(() => ConstantRmaxSettingsVisible);
            RaisePropertyChanged(() => IsFitModelsEnabled);
        }

        private void ApplyConstantRmax()
        {
            if (!CheckIfMolecularWeightIsAvailable(_callback.SelectedSeriesModels))
            {
                DialogService.ShowMessageBoxWarning("Rmax cannot be applied. Molecular weight is not available for selected series.");
                return;
            }

            // Uses the stored doubles, not the text fields, so the values last accepted by the
            // setter delegates are the ones applied.
            _model.ApplyConstantRmaxControl(_constantRmaxResponseUnitValue, _constantRmaxDaltonValue, _callback.SelectedSeriesModels);
            _callback.ConstantRmaxApplied();
        }

        /// <summary>
        /// Returns true if at least one series got the constant Rmax. Series without a constant
        /// Rmax fit model, or where it is already applied, are skipped. For example, of three
        /// series where one qualifies, only that one is changed and the result is true.
        /// </summary>
        internal bool ApplyInitialConstantRmaxControl(IEnumerable<SeriesModel> seriesForRecalculation) {
            bool applied = false;
            foreach (SeriesModel series in seriesForRecalculation) {
                if (series.HasConstantRmaxFitModel() && !series.CurrentFitModelAffinityControlRmaxIsApplied)
                {
                    _model.ApplyConstantRmaxControl(_constantRmaxResponseUnitValue, _constantRmaxDaltonValue, series);
                    applied = true;
                }
            }
            return applied;
        }

        private static bool CheckIfMolecularWeightIsAvailable(IEnumerable<SeriesModel> seriesModels)
        {
            // A null MolecularWeight counts as missing; an empty sequence passes.
            return seriesModels.All(s => s.MolecularWeight != null);
        }

        public void UpdateAtInitialValueChanged() {
            PerformCurveFitCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => SelectedAffinityFitModelName);
            RaisePropertyChanged(() => SelectedKineticsFitModelName);
        }

        /// <summary>
        /// Creates the range view model on first use, then copies the last selected series' range
        /// into it. The change is notified even when nothing was copied.
        /// </summary>
        private void UpdateAffinityRangeSettings() {
            if (AffinityRangeSettingsViewModel == null) {
                CreateAffinityRangeSettingsViewModel();
            }

            if (AffinityRangeSettingsViewModel != null && _model.LastSelectedSeriesModel != null) {
                AffinityRangeSettingsViewModel.CopyModelFrom(_model.LastSelectedSeriesModel.AffinityRange);
            }

            RaisePropertyChanged(() => AffinityRangeSettingsViewModel);
        }

        private void CreateAffinityRangeSettingsViewModel() {
            // Passes this view model as the IAffinityRangeVisibleCallback; the ApplyClicked
            // subscription is removed again in DisposeAffinityRangeSettingsViewModel.
            AffinityRangeSettingsViewModel = new AffinityRangeSettingsViewModel(_model.AffinityRangeAllSeriesSettingsModel, this, _model.GxPFeature);
            AffinityRangeSettingsViewModel.ApplyClicked += AffinityRangeSettingsViewModel_ApplyClicked;
        }

        private void ApplyKineticsFitModel(string selectedKineticsFitModelIdentifier) {
            // The model reports whether anything was applied; the callback is told only when it
            // returns true.
            if (KineticsAffinityModel.ApplyKineticsFitModel(_callback.GetSeriesForRecalculation(), selectedKineticsFitModelIdentifier)) {
                _callback.KineticsFitModelApplied();
            }
        }

        private void ApplyAffinityFitModel(string selectedAffinityFitModelKey) {
            if (KineticsAffinityModel.ApplyAffinityFitModel(_callback.GetSeriesForRecalculation(), selectedAffinityFitModelKey)) {
                _callback.AffinityFitModelApplied();
            }
        }

        private void ApplyConstantRmaxAfterAdjustmentsChanged()
        {
            // A single list is passed to both the model and the callback, so both act on the same
            // series.
            var series = _callback.SelectedSeriesModels.ToList();
            _model.ApplyConstantRmaxControl(_constantRmaxResponseUnitValue, _constantRmaxDaltonValue, series);
            _callback.ApplyConstantRmaxControl(series);
        }

        public void DisposeAffinityRangeSettingsViewModel() {
            if (AffinityRangeSettingsViewModel == null) {
                return;
            }

            // Unsubscribes before disposing, then clears the reference so the next
            // UpdateAffinityRangeSettings builds a fresh instance.
            AffinityRangeSettingsViewModel.ApplyClicked -= AffinityRangeSettingsViewModel_ApplyClicked;
            AffinityRangeSettingsViewModel.Dispose();
            AffinityRangeSettingsViewModel = null;
        }

        private void AffinityRangeSettingsViewModel_ApplyClicked(object sender, EventArgs e) {
            // Applies a clone of the edited range model to a snapshot of the selected series.
            _model.ApplyAffinityRangeSettings(_callback.SelectedSeriesModels.ToList(), AffinityRangeSettingsViewModel.CloneModel());
            _callback.AffinityRangeSettingsApplied();
        }

        public void UpdateSelectedSeriesCountDisplay() {
            RaisePropertyChanged(() => PerformCurveFitButtonText);
            RaisePropertyChanged(() => AffinityFitModelText);
            RaisePropertyChanged(() => KineticsFitModelText);
            if (AffinityRangeSettingsViewModel != null) {
                // The panel's count comes from the recalculation set, the same source that the fit
                // captions use.
                AffinityRangeSettingsViewModel.SelectedCount = SelectedSeriesCount();
            }
        }

        private int SelectedSeriesCount() {
            return _callback.GetSeriesForRecalculation().ToList().Count;
        }

        private void UpdateConstantRmax()
        {
            // Reloads the Rmax values from the last selected series, or zero when there is none.
            var activeSeries = _model.LastSelectedSeriesModel;

            if (activeSeries != null)
            {
                _constantRmaxResponseUnitValue = activeSeries.CurrentFitModelAffinityControlRmax;
                _constantRmaxDaltonValue = activeSeries.CurrentFitModelAffinityControlMolecularWeight;
            }
            else
            {
                _constantRmaxResponseUnitValue = 0;
                _constantRmaxDaltonValue = 0;
            }

            // Goes through the private setters rather than the properties, so the text fields are
            // rewritten and validated without triggering ApplyConstantRmax. A series Rmax of 120
            // becomes the text "120" in the current culture.
            SetConstantRmaxResponseUnit(_constantRmaxResponseUnitValue.ToString(CultureInfo.CurrentCulture));
            SetConstantRmaxDalton(_constantRmaxDaltonValue.ToString(CultureInfo.CurrentCulture));
        }

        public void UpdateWorkspace() {
            // Range settings are refreshed before the constant Rmax values.
            UpdateAffinityRangeSettings();
            UpdateConstantRmax();
        }

        public void InitialValueUpdated()
        {
            PerformCurveFitCommand.RaiseCanExecuteChanged();
        }

        public void UpdateFitModelNamesDisplay() {
            RaisePropertyChanged(() => KineticsFitModelNames);
            RaisePropertyChanged(() => AffinityFitModelNames);
        }

        /// <summary>
        /// Acceptance state affects both command gates and whether the fit models are enabled.
        /// </summary>
        public void AcceptanceStateChanged() {
            ApplyRmaxAdjustmentCommand.RaiseCanExecuteChanged();
            PerformCurveFitCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => IsFitModelsEnabled);
        }

        /// <summary>
        /// The dialog may have changed the adjustment state, so both dependent flags are notified
        /// again.
        /// </summary>
        public void RmaxLigandDecayDialogClosed() {
            RaisePropertyChanged(() => AdjustmentForControlAdjustmentsActive);
            RaisePropertyChanged(() => EnableAdjustmentForControlAdjustmentsActive);
        }

        public void AffinityRangeVisibleChanged() {
            // A visibility change of the affinity range redraws the workspace and all thumbnails
            // through the callback.
            _callback.UpdateWorkspaceAndAllThumbnails();
        }

    }


}
