using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    /// <summary> The view model for the classification dashboard element view. </summary>
    public class DashboardClassificationViewModel : DashboardElementContentViewModelBase
    {
        /// <summary>
        /// Both models are injected and shared with other views; this view model owns neither of
        /// them and only detaches its own event handler on dispose.
        /// </summary>
        private readonly ClassificationModel _classificationModel;
        private readonly AcceptanceModel _acceptanceModel;

        // Properties that are only used to satisfy the needs of data binding tend to be flagged, so for these 
        // we justify ignoring their values.
        #region Properties
        private const string Justification = "The value is intentionally not used. Must be a property for data binding.";

        /// <summary>
        /// This flag tracks only this class's disposal, separate from any state the base class
        /// keeps.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Gets a value indicating whether any series is selected.
        /// </summary>
        public bool IsAnySeriesSelected => _classificationModel.SelectedSeriesModels.Any();

        /// <summary>
        /// Gets the series identifier.
        /// </summary>
        /// <value>The series identifier.</value>
        public string SeriesId => _classificationModel.SeriesId;

        /// <summary>
        /// Gets the display text for data classified as atypical.
        /// </summary>
        /// <value>The atypical text.</value>
        public static string AtypicalText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.Atypical);

        /// <summary>
        /// Gets the display text for data classified as a baseline difference.
        /// </summary>
        /// <value>The display text for baseline differences.</value>
        public static string BaselineDifferenceText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.BaselineDifference);

        /// <summary>
        /// Gets the display text for data classified as misfitted for analyte with ligand binding.
        /// </summary>
        /// <value>The display text for data misfitted for analyte with ligand etc.</value>
        public static string BindingToReferenceText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.BindingToReference);

        /// <summary>
        /// Gets the display text for data classified as having concentration above Kd.
        /// </summary>
        /// <value>The display text for data with concentration above Kd.</value>
        public static string ConcentrationsAboveKDText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.ConcentrationsAboveKD);

        /// <summary>
        /// Gets the display text for data classified as having concentration below Kd.
        /// </summary>
        /// <value>The display text for data with concentration below Kd.</value>
        public static string ConcentrationBelowKDText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.ConcentrationBelowKD);

        /// <summary>
        /// Gets the display text for data classified as having constant Rmax.
        /// </summary>
        /// <value>The display text for data with constant Rmax.</value>
        public static string ConstantRmaxText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.ConstantRmax);

        /// <summary>
        /// Gets the display text for data classified as having large offset.
        /// </summary>
        /// <value>The display text for data with large offset.</value>
        public static string LargeOffsetText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.LargeOffset);

        /// <summary>
        /// Gets the display text for data classified as having no binding.
        /// </summary>
        /// <value>The display text for data with no binding.</value>
        public static string NoBindingText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.NoBinding);

        /// <summary>
        /// Gets the display text for data classified as having poor fit.
        /// </summary>
        /// <value>The display text for data with poor fit.</value>
        public static string PoorFitText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.PoorFit);

        /// <summary>
        /// Gets the display text for data classified as having sub stoichiometry.
        /// </summary>
        /// <value>The sub stoichiometric text.</value>
        public static string SubStoichiometricText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.SubStoichiometric);

        /// <summary>
        /// Gets the display text for data classified as having super stoichiometry.
        /// </summary>
        /// <value>The super stoichiometric text.</value>
        public static string SuperStoichiometricText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.SuperStoichiometric);

        /// <summary>
        /// Gets the display text for data classified as having too few concentrations for good fitting.
        /// </summary>
        /// <value>The display text for data insufficient fitting.</value>
        public static string TooFewConcentrationsText => ClassificationTypeDisplayNames.ToDisplayName(ClassificationType.TooFewConcentrations);

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as atypical.
        /// </summary>
        /// <value>
        /// True if data classified as atypical; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsAtypicalAssigned
        {
            // Getter rule: true when all selected series have the classification, false when none
            // do, and null when the selection is mixed; this null is what drives the checkbox's
            // indeterminate state.
            get { return GetIsAssigned(ClassificationType.Atypical); }
            // The setter ignores the value WPF passes and only toggles, so a two-way binding on a
            // tri-state checkbox always gets toggle behaviour, whatever state the box would
            // otherwise cycle to. Every classification and acceptance setter below follows the
            // same pattern, which is why each carries the unused-parameter suppression.
            set { ToggleIsAssigned(ClassificationType.Atypical); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as a baseline difference.
        /// </summary>
        /// <value>
        /// True if data classified as having a baseline difference; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsBaselineDifferenceAssigned
        {
            get { return GetIsAssigned(ClassificationType.BaselineDifference); }
            set { ToggleIsAssigned(ClassificationType.BaselineDifference); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for analyte with ligand binding.
        /// </summary>
        /// <value>
        /// True if data is misfitted for analyte with ligand; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsBindingToReferenceAssigned
        {
            get { return GetIsAssigned(ClassificationType.BindingToReference); }
            set { ToggleIsAssigned(ClassificationType.BindingToReference); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for having concentration above Kd.
        /// </summary>
        /// <value>
        /// True if data is misfitted for having concentration above Kd; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsConcentrationsAboveKDAssigned
        {
            get { return GetIsAssigned(ClassificationType.ConcentrationsAboveKD); }
            set { ToggleIsAssigned(ClassificationType.ConcentrationsAboveKD); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for concentration below Kd.
        /// </summary>
        /// <value>
        /// True if data is misfitted for concentration below Kd; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsConcentrationBelowKDAssigned
        {
            get { return GetIsAssigned(ClassificationType.ConcentrationBelowKD); }
            set { ToggleIsAssigned(ClassificationType.ConcentrationBelowKD); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for constant Rmax.
        /// </summary>
        /// <value>
        /// True if data is misfitted for constant Rmax; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsConstantRmaxAssigned
        {
            get { return GetIsAssigned(ClassificationType.ConstantRmax); }
            set { ToggleIsAssigned(ClassificationType.ConstantRmax); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for large offset.
        /// </summary>
        /// <value>
        /// True if data is misfitted for large offset; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsLargeOffsetAssigned
        {
            get { return GetIsAssigned(ClassificationType.LargeOffset); }
            set { ToggleIsAssigned(ClassificationType.LargeOffset); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for no binding.
        /// </summary>
        /// <value>
        /// True if data is misfitted for no binding; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsNoBindingAssigned
        {
            get { return GetIsAssigned(ClassificationType.NoBinding); }
            set { ToggleIsAssigned(ClassificationType.NoBinding); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for poor fit.
        /// </summary>
        /// <value>
        /// True if data is misfitted for poor fit; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsPoorFitAssigned
        {
            get { return GetIsAssigned(ClassificationType.PoorFit); }
            set { ToggleIsAssigned(ClassificationType.PoorFit); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for sub stoichiometry.
        /// </summary>
        /// <value>
        /// True if data is misfitted for sub stoichiometry; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsSubStoichiometricAssigned
        {
            get { return GetIsAssigned(ClassificationType.SubStoichiometric); }
            set { ToggleIsAssigned(ClassificationType.SubStoichiometric); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for super stoichimetry.
        /// </summary>
        /// <value>
        /// True if data is misfitted for super stoichiometry; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsSuperStoichiometricAssigned
        {
            get { return GetIsAssigned(ClassificationType.SuperStoichiometric); }
            set { ToggleIsAssigned(ClassificationType.SuperStoichiometric); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data is classified as misfitted for too few concentrations.
        /// </summary>
        /// <value>
        /// True if data is misfitted for too few concentrations; otherwise false.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsTooFewConcentrationsAssigned
        {
            get { return GetIsAssigned(ClassificationType.TooFewConcentrations); }
            set { ToggleIsAssigned(ClassificationType.TooFewConcentrations); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected for acceptance.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected for acceptance; otherwise, <c>false</c>.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsAcceptAssigned
        {
            // The acceptance getters and setters take an AcceptanceState and use the overloads of
            // GetIsAssigned and ToggleIsAssigned that take that type, not the classification
            // overloads.
            get { return GetIsAssigned(AcceptanceState.Accepted); }
            set { ToggleIsAssigned(AcceptanceState.Accepted); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected for rejection.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected for rejection; otherwise, <c>false</c>.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsRejectAssigned
        {
            get { return GetIsAssigned(AcceptanceState.Rejected); }
            set { ToggleIsAssigned(AcceptanceState.Rejected); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected for uncertain.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected for uncertain; otherwise, <c>false</c>.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = Justification)]
        public bool? IsUncertainAssigned
        {
            get { return GetIsAssigned(AcceptanceState.Uncertain); }
            set { ToggleIsAssigned(AcceptanceState.Uncertain); }
        }

        /// <summary>
        /// Gets a value indicating whether selected series can be all accepted.
        /// </summary>
        public bool CanAllBeAccepted
        {
            // Accepting is only offered when at least one series is selected and none of them
            // still needs a fit; a single series with IsAnyFitRequired disables accept for the
            // whole selection.
            get
            {
                var selectedSeries = _classificationModel.SelectedSeriesModels;
                // The Any check is needed because All returns true on an empty sequence, which
                // would otherwise enable accept with nothing selected.
                if (selectedSeries.Any())
                {
                    return selectedSeries.All(s => !s.IsAnyFitRequired);
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be all rejected.
        /// </summary>
        public bool CanAllBeRejected
        {
            // Reject, unlike accept, has no fit requirement; any non-empty selection can be
            // rejected.
            get { return _classificationModel.SelectedSeriesModels.Any(); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be all uncertain.
        /// </summary>
        public bool CanAllBeUncertain{
            // Uncertain follows the same rule as reject: it is enabled for any non-empty
            // selection.
            get { return _classificationModel.SelectedSeriesModels.Any(); }
        }

        #endregion

        /// <summary>
        /// Clears the acceptance state for selected fits.
        /// </summary>
        public void ClearAcceptanceState()
        {
            // This clears the state for the current selection only; with nothing selected, the
            // call receives an empty collection.
            _acceptanceModel.ClearAcceptanceState(_classificationModel.SelectedSeriesModels);
        }
        
        /// <summary>
        /// When refresh is required.
        /// </summary>
        public void UpdateAll()
        {
            // All bindings are re-read, including the Can… flags, because a change in acceptance
            // or fitting state elsewhere does not raise SelectionChanged.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardClassificationViewModel"/> class.
        /// </summary>
        /// <param name="guiState">State of the GUI.</param>
        /// <param name="evalItemName">The name of the evaluation item that corresponds to the kinetics affinity data viewer.</param>
        /// <param name="dialogHelpManager">The dialog help manager.</param>
        /// <param name="classificationModel">The classification model for which to show the results.</param>
        /// <param name="acceptanceModel">The acceptance handler.</param>
        public DashboardClassificationViewModel(DashboardElementGuiStateModel guiState, string evalItemName, IHelpManager dialogHelpManager, ClassificationModel classificationModel, AcceptanceModel acceptanceModel)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, dialogHelpManager)
        {
            _classificationModel = classificationModel;
            // The subscription keeps this view model reachable from the classification model until
            // Dispose removes it, so Dispose must run when the dashboard element is discarded.
            _classificationModel.SelectionChanged += ClassificationModelOnSelectionChanged;
            _acceptanceModel = acceptanceModel;
        }

        /// <summary>
        /// Handles the SelectionChanged event of the ClassificationModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ClassificationModelOnSelectionChanged(object sender, EventArgs e)
        {
            // Every property is raised rather than a chosen set, because a new selection changes
            // all tri-state values and all enablement flags at once.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Gets a value indicating whether data is assigned to the specified classification type.
        /// </summary>
        /// <param name="classification">The classification type to check.</param>
        /// <returns><code>true</code> or <code>false</code> if all data is classified as fitting or not fitting into specified classification, otherwise <code>null</code></returns>
        private bool? GetIsAssigned(ClassificationType classification)
        {
            return _classificationModel.GetIsAssigned(classification);
        }

        /// <summary>
        /// Toggles data classification assignment assignment of specified type.
        /// </summary>
        /// <param name="classification">The classification identifying the shared state.</param>
        private void ToggleIsAssigned(ClassificationType classification)
        {
            // The busy cursor is shown before the toggle because reclassifying the selected series
            // can take noticeable time; nothing in this method hides it again.
            BusyMouseCursor.Show();
            // No property change is raised here; the checkboxes refresh only when SelectionChanged
            // fires or UpdateAll is called.
            _classificationModel.ToggleIsAssigned(classification);
        }

        private bool? GetIsAssigned(AcceptanceState acceptanceState)
        {
            return _classificationModel.GetIsAssigned(acceptanceState);
        }

        /// <summary>
        /// ToggleIsAssigneds the or release the acceptance state.
        /// </summary>
        /// <param name="acceptanceState">State of the acceptance.</param>
        public void ToggleIsAssigned(AcceptanceState acceptanceState)
        {
            // The comparison is with true, not a plain bool test, because GetIsAssigned returns
            // null for a mixed selection, and a mixed selection must be assigned rather than
            // cleared.
            if (GetIsAssigned(acceptanceState) == true)
            {
                // Overwriting the parameter keeps a single AssignState call for both the assign
                // and the clear path; Unassigned is the state the accept, reject and uncertain
                // getters all read back as not assigned.
                acceptanceState = AcceptanceState.Undecided;
            }
            // The change goes through the acceptance model while the getters read through the
            // classification model, so the checkbox only reflects the new state once the two agree
            // and a property change is raised.
            _acceptanceModel.AssignState(acceptanceState, _classificationModel.SelectedSeriesModels);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless, so the handler is unsubscribed and
            // base disposal runs only once.
            if (_isDisposed) return;

            // Unsubscribing comes before base disposal so no SelectionChanged event can reach a
            // view model that is partly disposed.
            _classificationModel.SelectionChanged -= ClassificationModelOnSelectionChanged;
            base.Dispose(disposing);
            // The flag is set only after base disposal completes; if base.Dispose throws, a later
            // call will try again.
            _isDisposed = true;
        }
    }
}
