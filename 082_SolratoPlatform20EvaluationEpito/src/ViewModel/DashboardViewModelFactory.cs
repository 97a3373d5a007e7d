/*
 * Builds the five dashboard view models for one epitope binning view and stores them on that view
 * model. It then wraps each one in a dashboard element chosen by identifier.
 * CreateDashboardViewModels must run before CreateDashboardElementViewModel, because the latter
 * only reads the properties the former assigned. Every dashboard receives the same update module,
 * model name and help manager.
 */
using System;
using System.Windows;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    internal class DashboardViewModelFactory
    {
        private readonly EpitopeBinningViewModel _epitopeBinningViewModel;

        public DashboardViewModelFactory(EpitopeBinningViewModel epitopeBinningViewModel)
        {
            _epitopeBinningViewModel = epitopeBinningViewModel;
        }
        public void CreateDashboardViewModels(EpitopeBinningAlignmentsViewModel alignmentsViewModel, IHelpManager help,
            IDialogService dialogService)
        {
            // The local function captures help and dialogService from the enclosing call.
            void CreateDashboard(EpitopeBinningViewModel viewModel)
            {
                // Without a help manager, every dashboard gets null for help; otherwise they share
                // one manager bound to a single help topic.
                var helpManager = help == null
                    ? null
                    : new HelpManager(help.HelpFile, "GUID-14DD183C-5ECE-46F2-A5A4-5D4EB42C2918.html");
                var model = viewModel.Model;
                var updater = viewModel.Updater;

                // One boundary view model is shared by the thumbnails and sensorgram dashboards,
                // so boundary changes appear in both.
                var ebBoundaryViewModelSensorgram = new EpitopeBinningBoundaryViewModel(
                    model.EpitopeBinningSensorgramModel.EpitopeBinningBoundaryModel, viewModel,
                    viewModel.BoundaryLinesVisibleInChart,
                    viewModel.BoundaryLinesVisible, updater, model.GxPFeature);


                //Dashboards
                viewModel.DashboardThumbnailsViewModel = new DashboardThumbnailsViewModel(
                    model.GuiState.ThumbnailDashboardGuiState,
                    model, viewModel.ColorByViewModel, viewModel, viewModel, model.Name,
                    helpManager, ebBoundaryViewModelSensorgram, dialogService);

                // The sensorgram dashboard gets the alignments view model and the selection,
                // linking it to alignment and selection state.
                viewModel.DashboardSensorgramsViewModel = new DashboardSensorgramsViewModel(
                    model.EpitopeBinningSensorgramModel, viewModel.ColorByViewModel,
                    viewModel, model.GuiState.SensorgramChartDashboardGuiState, viewModel, viewModel, alignmentsViewModel, updater,
                    model.Name, helpManager, ebBoundaryViewModelSensorgram, model.Selection);

                // model.Selection is passed twice, filling two separate constructor parameters.
                viewModel.DashboardHeatMapViewModel = new DashboardHeatMapViewModel(
                    model.GuiState.HeatMapDashboardGuiState,
                    model.Selection, model.HeatMapModel, updater, model.Selection,
                    model.GxPFeature, model.Name,
                    model.HeatMapModel.CurveMarkerAssignmentModel, viewModel, helpManager);

                // Column display names are built with an empty string argument.
                viewModel.DashboardBinChartViewModel = new DashboardBinChartViewModel(
                    model.GuiState.BinChartDashboardGuiState,
                    model.GxPFeature, viewModel, model.BinChartModel,
                    model.BinChartMetadataProvider, model.BinChartColumnProvider,
                    new EpitopeBinningColumnDisplayNames(string.Empty), updater, model.Name,
                    helpManager);

                // Table view models are created through a factory and not directly, with the
                // updater, model and parent view model supplied up front.
                var tableViewModelFactory =
                    new EpitopeBinningTableViewModelFactory(updater, model, viewModel);
                viewModel.DashboardTableViewModel = new DashboardTableViewModel(model.GuiState.TableDashboardGuiState,
                    tableViewModelFactory, model.Name, helpManager, dialogService);
            }

            CreateDashboard(_epitopeBinningViewModel);
        }

        public DashboardElementViewModel CreateDashboardElementViewModel(string dashboardElementIdentifier,
            Action raiseIsThumbnailsVisiblePropertyChanged)
        {
            // Identifiers are compared by exact string equality, one branch per element.
            if (dashboardElementIdentifier == EpitopeBinningGuiStateModel.ThumbnailsDashboardElementId)
            {
                var thumbnails = new DashboardElementViewModel(EpitopeBinningGuiStateModel.ThumbnailsDashboardElementId,
                    DashboardElementType.Thumbnail, new DashboardElementGuiDefaults(0, 0, false, new GridLength(1, GridUnitType.Auto)),
                    _epitopeBinningViewModel.DashboardThumbnailsViewModel);
                // Only the thumbnails element reports visibility changes back to the caller
                // through the callback.
                thumbnails.ItemOnIsVisibleChanged += (sender, args) => raiseIsThumbnailsVisiblePropertyChanged();
                return thumbnails;
            }

            if (dashboardElementIdentifier == EpitopeBinningGuiStateModel.SensorgramChartDashboardElementId)
            {
                // Auto GridLength sizes the thumbnails to their content, while Star lengths let
                // the other elements share the remaining space proportionally.
                return new DashboardElementViewModel(EpitopeBinningGuiStateModel.SensorgramChartDashboardElementId,
                    DashboardElementType.Chart, new DashboardElementGuiDefaults(1, 0, true, new GridLength(1, GridUnitType.Star)),
                    _epitopeBinningViewModel.DashboardSensorgramsViewModel);
            }

            if (dashboardElementIdentifier == EpitopeBinningGuiStateModel.HeatMapDashboardElementId)
            {
                return new DashboardElementViewModel(EpitopeBinningGuiStateModel.HeatMapDashboardElementId,
                    DashboardElementType.HeatMap, new DashboardElementGuiDefaults(1, 1, true, new GridLength(1, GridUnitType.Star)),
                    _epitopeBinningViewModel.DashboardHeatMapViewModel);
            }

            if (dashboardElementIdentifier == EpitopeBinningGuiStateModel.BinChartDashboardElementId)
            {
                return new DashboardElementViewModel(EpitopeBinningGuiStateModel.BinChartDashboardElementId,
                    DashboardElementType.BinChart, new DashboardElementGuiDefaults(1, 2, true, new GridLength(1, GridUnitType.Star)),
                    _epitopeBinningViewModel.DashboardBinChartViewModel);
            }

            if (dashboardElementIdentifier == EpitopeBinningGuiStateModel.TableDashboardElementId)
            {
                return new DashboardElementViewModel(EpitopeBinningGuiStateModel.TableDashboardElementId,
                    DashboardElementType.Table, new DashboardElementGuiDefaults(2, 0, true, new GridLength(1, GridUnitType.Star)),
                    _epitopeBinningViewModel.DashboardTableViewModel);
            }

            // Any identifier not handled above is rejected with ArgumentException.
            throw new ArgumentException("Unhandled dash board element identifier.",
                nameof(dashboardElementIdentifier));
        }
    }
}
