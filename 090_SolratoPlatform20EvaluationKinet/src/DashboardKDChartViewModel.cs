/*
 * Wraps an AffinityOnOffRateViewModel as a dashboard element and forwards dashboard notifications
 * to subsets of its refresh steps. The curve-marker flag is read from the kinetics GUI state at
 * each call, so redraws use its current value. The constructor runs Update, so the chart is filled
 * as soon as the element exists. The wrapped view model is disposed together with this element.
 */
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class DashboardKDChartViewModel : DashboardElementContentViewModelBase
    {
        /// <summary>
        /// Read at call time rather than copied, so later changes to IsCurveMarkersShown take
        /// effect on the next redraw.
        /// </summary>
        private readonly KineticsGuiStateModel _kineticsGuiState;
        private bool _disposed;

        public AffinityOnOffRateViewModel AffinityOnOffRateViewModel { get; }

        public DashboardKDChartViewModel(DashboardElementGuiStateModel guiState,
            KineticsGuiStateModel kineticsGuiState,
            AffinityOnOffRateViewModel affinityOnOffRateViewModel,
            string evalItemName, IHelpManager help)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            _kineticsGuiState = kineticsGuiState;
            AffinityOnOffRateViewModel = affinityOnOffRateViewModel;
            Update();
        }

        /// <summary>
        /// Samples are drawn first, then the context menu and caption are refreshed.
        /// UpdateOnOffRate runs the same sequence.
        /// </summary>
        public void Update()
        {
            AffinityOnOffRateViewModel.DisplaySamples(_kineticsGuiState.IsCurveMarkersShown);
            AffinityOnOffRateViewModel.UpdateChartContextMenu();
            AffinityOnOffRateViewModel.UpdateChartCaption();
        }

        /// <summary>
        /// Refreshes the legend, then the curves. UpdateAtAcceptanceStateChanged does the same two
        /// steps.
        /// </summary>
        public void SeriesVisibilityChanged()
        {
            AffinityOnOffRateViewModel.UpdateLegend();
            AffinityOnOffRateViewModel.UpdateCurves();
        }

        public void UpdateAtAcceptanceStateChanged()
        {
            AffinityOnOffRateViewModel.UpdateLegend();
            AffinityOnOffRateViewModel.UpdateCurves();
        }

        public void UpdateOnOffRate()
        {
            AffinityOnOffRateViewModel.DisplaySamples(_kineticsGuiState.IsCurveMarkersShown);
            AffinityOnOffRateViewModel.UpdateChartContextMenu();
            AffinityOnOffRateViewModel.UpdateChartCaption();
        }

        public void SelectionUpdated()
        {
            AffinityOnOffRateViewModel.UpdateSelection();
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    AffinityOnOffRateViewModel.Dispose();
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
            AffinityOnOffRateViewModel.IsCurveMarkersShown = _kineticsGuiState.IsCurveMarkersShown;
        }

        public void UpdateDataLabelSources()
        {
            AffinityOnOffRateViewModel.DataLabels.AvailableSelectionsChanged();
        }

        /// <summary>
        /// Redraws the samples only; the context menu and caption are left as they are.
        /// </summary>
        public void UpdateAfterColorChanged()
        {
            AffinityOnOffRateViewModel.DisplaySamples(_kineticsGuiState.IsCurveMarkersShown);
        }

        /// <summary>
        /// The colour grouping is refreshed before the legend is rebuilt.
        /// </summary>
        public void UpdateAfterVisibilityChanged()
        {
            AffinityOnOffRateViewModel.ColorByViewModel.Update();
            AffinityOnOffRateViewModel.UpdateLegend();
        }
    }
}
