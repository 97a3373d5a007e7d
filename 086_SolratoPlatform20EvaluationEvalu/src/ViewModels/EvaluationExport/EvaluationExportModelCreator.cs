/*
 * Builds the export settings from the evaluation items that are open. Create starts from an empty
 * EvaluationExportModel, while Initialize fills one the caller passes in. Generic entries come
 * first: audit trail and solvent correction only when their flags are set, and properties and the
 * report point table every time. Then one entry is added per supported evaluation item, keyed by
 * its ModelBase.Id. Each entry is read back by that id and gets one group selection per curve
 * group. Only kinetics groups can start out marked rejected, and collecting them briefly changes
 * the dashboard's filters.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    internal static class EvaluationExportModelCreator
    {
        /// <summary>
        /// Returns a fresh model; use Initialize to fill one the caller already holds.
        /// </summary>
        public static EvaluationExportModel Create(IEnumerable<EvaluationItemViewModel> evaluationItemViewModels, 
            bool auditTrailAvailable,
            bool solventCorrectionPerformed)
        {
            var evaluationExportModel = new EvaluationExportModel();
            Initialize(evaluationExportModel, evaluationItemViewModels, auditTrailAvailable, solventCorrectionPerformed);
            return evaluationExportModel;
        }

        public static void Initialize(EvaluationExportModel exportModel, 
            IEnumerable<EvaluationItemViewModel> evaluationItemViewModels,  
            bool auditTrailAvailable,
            bool solventCorrectionPerformed)
        {
            CreateGenericExportItems(exportModel, auditTrailAvailable, solventCorrectionPerformed);
            CreateEvaluationItemsExportItems(exportModel, evaluationItemViewModels);
        }

        private static void CreateGenericExportItems(EvaluationExportModel exportModel, bool auditTrailAvailable,
            bool solventCorrectionPerformed)
        {
            if (auditTrailAvailable)
            {
                exportModel.AddAuditTrailModel();
            }

            exportModel.AddPropertiesModel();
            exportModel.AddReportPointTableModel();

            if (solventCorrectionPerformed)
            {
                exportModel.AddSolventCorrectionModel();
            }
        }

        /// <summary>
        /// Items of any other view model type get no entry. Each case adds an entry by id and
        /// immediately fetches it back by that same id to attach group selections.
        /// </summary>
        private static void CreateEvaluationItemsExportItems(EvaluationExportModel exportModel, IEnumerable<EvaluationItemViewModel> evaluationItemViewModels)
        {
            foreach (var evaluationItemViewModel in evaluationItemViewModels)
            {
                var itemGuid = evaluationItemViewModel.ModelBase.Id;

                switch (evaluationItemViewModel)
                {
                    case SensorgramViewModel sensorgramViewModel:
                        exportModel.AddSensorgramModel(itemGuid);
                        AddGroupSelectionModels(exportModel.GetSensorgramModel(itemGuid), sensorgramViewModel);
                        break;

                    case PlotViewModel plotViewModel:
                        exportModel.AddPlotModel(itemGuid);
                        AddGroupSelectionModels(exportModel.GetPlotModel(itemGuid), plotViewModel);
                        break;

                    case KineticsAffinityViewModel kineticsAffinityViewModel:
                        // The entry is created with the kinetics model's DefaultPurpose rather
                        // than a fixed purpose.
                        exportModel.AddKineticsAffinityModel(itemGuid, kineticsAffinityViewModel.Model.DefaultPurpose);
                        AddGroupSelectionModels(exportModel.GetKineticsAffinityModel(itemGuid), kineticsAffinityViewModel);
                        break;

                    case ConcentrationViewModel concentrationViewModel:
                        exportModel.AddConcentrationModel(itemGuid);
                        AddGroupSelectionModels(exportModel.GetConcentrationModel(itemGuid), concentrationViewModel);
                        break;

                    case EpitopeBinningViewModel epitopeBinningViewModel:
                        exportModel.AddEpitopeBinningModel(itemGuid);
                        AddGroupSelectionModels(exportModel.GetEpitopeBinningModel(itemGuid), epitopeBinningViewModel);
                        break;
                }
            }
        }

        /// <summary>
        /// Every group starts as not rejected. The kinetics overload instead marks rejected groups.
        /// </summary>
        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, SensorgramViewModel viewModel)
        {
            // ToList copies the groups before selections are added. Cast throws
            // InvalidCastException if a group is not a CurveGroupViewModel.
            viewModel.ThumbnailListViewModel.Groups.Cast<CurveGroupViewModel>().ToList().ForEach(g =>
            {
                model.AddGroupSelectionModel(g.Group.GroupKey, false);
            });
        }

        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, PlotViewModel viewModel)
        {
            viewModel.DashboardThumbnailsViewModel.ThumbnailGroups.Groups.Cast<CurveGroupViewModel>().ToList().ForEach(g =>
            {
                model.AddGroupSelectionModel(g.Group.GroupKey, false);
            });
        }

        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, ConcentrationViewModel viewModel)
        {
            // Concentration and epitope binning read group keys straight from their models instead
            // of from thumbnail view models.
            viewModel.Model.ThumbnailGroups.ToList().ForEach(g =>
            {
                model.AddGroupSelectionModel(g.GroupKey, false);
            });
        }

        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, EpitopeBinningViewModel viewModel)
        {
            viewModel.Model.GroupingModel.CurveGroups.ToList().ForEach(g =>
            {
                model.AddGroupSelectionModel(g.GroupKey, false);
            });
        }

        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, KineticsAffinityViewModel viewModel)
        {
            // The three current dashboard settings are captured here so the finally block can
            // restore them.
            var currentAcceptanceState = viewModel.DashboardResultTableViewModel.VisibleAcceptanceState;
            // True when classification filtering hides series, for example 8 visible series
            // against 10 when classifications are ignored.
            var hideIgnored = viewModel.Model.VisibleSeriesModels.Count != viewModel.Model.VisibleSeriesModelsIgnoreClassifications.Count;
            var currentShowRejected = viewModel.Model.ShowRejected;

            // Any filter that could hide a group triggers the temporary change. With AllFits,
            // equal counts and rejected groups shown, this is false and the dashboard is
            // untouched. If only rejected groups are hidden, it is true.
            var changeDashboardToShowEverything = currentAcceptanceState != VisibleAcceptanceState.AllFits
                                                  || hideIgnored                                                                              
                                                  || !currentShowRejected;                                                                     

            try
            {
                if (changeDashboardToShowEverything)
                {
                    // Shows all fits, ignores classifications and shows rejected groups.
                    // SeriesVisibilityChanged is then called so the thumbnails reflect these
                    // filters before their groups are read, letting otherwise hidden groups get an
                    // entry too.
                    viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = VisibleAcceptanceState.AllFits;
                    viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = true;
                    viewModel.Model.ShowRejected = true;

                    viewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.SeriesVisibilityChanged();
                }

                viewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.Groups.Cast<CurveGroupViewModel>().ToList().ForEach(g =>
                {
                    // A group is marked rejected only when its acceptance state is Rejected.
                    model.AddGroupSelectionModel(g.Group.GroupKey, g.AcceptanceState == Evaluation.EvaluationManagement.Thumbnails.ViewModels.GroupAcceptanceState.Rejected);
                });
            }
            finally
            {
                // Runs even if collecting groups throws. Acceptance state and ShowRejected return
                // to their saved values, AlwaysIgnoreClassifications is set to false rather than
                // to a saved value, and visibility is refreshed again.
                if (changeDashboardToShowEverything)
                {
                    viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = currentAcceptanceState;
                    viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = false;
                    viewModel.Model.ShowRejected = currentShowRejected;

                    viewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.SeriesVisibilityChanged();
                }
            }
        }
    }
}
