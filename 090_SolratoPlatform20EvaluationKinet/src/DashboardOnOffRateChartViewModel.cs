/*
 * Wraps a KineticOnOffRateViewModel as a dashboard element and forwards dashboard notifications to
 * subsets of its refresh steps. The curve-marker flag is read from the kinetics GUI state at each
 * call. The constructor runs Update, so the chart is filled as soon as the element exists. Full
 * refreshes recompute the min/max scale before drawing samples. The wrapped view model is disposed
 * together with this element.
 */
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class DashboardOnOffRateChartViewModel : DashboardElementContentViewModelBase
    {
        /// <summary>
        /// Read at call time rather than copied, so later changes to IsCurveMarkersShown take
        /// effect on the next redraw.
        /// </summary>
        private readonly KineticsGuiStateModel _kineticsGuiState;
        private bool _disposed;

        public KineticOnOffRateViewModel KineticOnOffRateViewModel { get; }

        public DashboardOnOffRateChartViewModel(DashboardElementGuiStateModel guiState,
            KineticsGuiStateModel kineticsGuiState,
            KineticOnOffRateViewModel kineticOnOffRateViewModel,
            string evalItemName, IHelpManager help)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            _kineticsGuiState = kineticsGuiState;
            KineticOnOffRateViewModel = kineticOnOffRateViewModel;
            Update();
        }

        /// <summary>
        /// The scale is updated before the samples are displayed, then the context menu and caption
        /// are refreshed. UpdateOnOffRate keeps the same order.
        /// </summary>
        public void Update()
        {
            KineticOnOffRateViewModel.UpdateMinMaxScale();
            KineticOnOffRateViewModel.DisplaySamples(_kineticsGuiState.IsCurveMarkersShown);
            KineticOnOffRateViewModel.UpdateChartContextMenu();
            KineticOnOffRateViewModel.UpdateChartCaption();
        }

        /// <summary>
        /// Refreshes the legend, then the curves. UpdateAtAcceptanceStateChanged repeats the same
        /// two steps.
        /// </summary>
        public void SeriesVisibilityChanged()
        {
            KineticOnOffRateViewModel.UpdateLegend();
            KineticOnOffRateViewModel.UpdateCurves();
        }

        public void UpdateAtAcceptanceStateChanged()
        {
            KineticOnOffRateViewModel.UpdateLegend();
            KineticOnOffRateViewModel.UpdateCurves();
        }

        public void UpdateOnOffRate()
        {
            KineticOnOffRateViewModel.UpdateMinMaxScale();
            KineticOnOffRateViewModel.DisplaySamples(_kineticsGuiState.IsCurveMarkersShown);
            KineticOnOffRateViewModel.UpdateChartContextMenu();
            KineticOnOffRateViewModel.UpdateChartCaption();
        }

        public void SelectionUpdated()
        {
            KineticOnOffRateViewModel.UpdateSelection();
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    KineticOnOffRateViewModel.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Only copies the flag onto the chart view model; samples are not redrawn here.
        /// </summary>
        public void ShowCurveMarkers()
        {
            KineticOnOffRateViewModel.IsCurveMarkersShown = _kineticsGuiState.IsCurveMarkersShown;
        }

        public void UpdateDataLabelSources()
        {
            KineticOnOffRateViewModel.DataLabels.AvailableSelectionsChanged();
        }

        /// <summary>
        /// Redraws the samples without recomputing the min/max scale or refreshing the menu and
        /// caption.
        /// </summary>
        public void UpdateAfterColorChanged()
        {
            KineticOnOffRateViewModel.DisplaySamples(_kineticsGuiState.IsCurveMarkersShown);
        }

        /// <summary>
        /// The colour grouping is refreshed before the legend is rebuilt.
        /// </summary>
        public void UpdateAfterVisibilityChanged()
        {
            KineticOnOffRateViewModel.ColorByViewModel.Update();
            KineticOnOffRateViewModel.UpdateLegend();
        }
    }
}
