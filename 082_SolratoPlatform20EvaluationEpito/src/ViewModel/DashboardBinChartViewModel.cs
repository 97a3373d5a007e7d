/*
 * Wraps a bin chart view model as dashboard element content. The constructor passes the GUI state,
 * a display name looked up from the state's identifier, the evaluation item name and the help
 * manager to the base class. It then builds the inner chart view model from the supplied model,
 * providers, callbacks and update module. Marker visibility changes reach the chart only through
 * ShowMarkersUpdated, so callers must invoke it after markers are shown or hidden.
 */
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    public class DashboardBinChartViewModel:DashboardElementContentViewModelBase
    {
        /// <summary>
        /// Created once in the constructor and get-only, so views bound to it keep the same chart
        /// view model for the life of this element.
        /// </summary>
        public BinChartViewModel BinChartViewModel { get; }

        public DashboardBinChartViewModel(DashboardElementGuiStateModel guiState,
            IGxPFeature gxPFeature,
            IShowHideMarkersCallback showHideMarkersCallback,
            BinChartModel binChartModel,
            IBinChartMetadataProvider metadataProvider,
            IBinChartColumnProvider columnProvider,
            ICurvePointSourceDisplayNames curvePointSourceDisplayNames,
            IUpdateModule updater,
            string evalItemName,
            IHelpManager help) : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            BinChartViewModel = new BinChartViewModel(
                binChartModel,
                metadataProvider,
                columnProvider,
                curvePointSourceDisplayNames,
                gxPFeature,
                showHideMarkersCallback,
                updater
            );
        }

        public void ShowMarkersUpdated()
        {
            BinChartViewModel.UpdateAfterShowMarkersChanged();
        }
    }
}
