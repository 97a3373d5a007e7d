/*
 * Builds a spreadsheet export model from a sequence of evaluation item view models. Create starts
 * from a default entity and passes it to Initialize. Initialize first adds the generic sections:
 * audit trail and solvent correction only when their flags are set, and properties and the report
 * point table always. It then walks the items and adds one section for each recognised item type,
 * keyed by the item's model id. A matching AddGroupSelectionModels overload registers every curve
 * group of that item. The kinetics/affinity overload briefly widens the view model's visibility
 * settings so that all groups get listed, and then restores them.
 */
namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    using System.Collections.Generic;
    using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
    using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
    using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
    using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
    using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
    using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
    using Models = Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
    using System.Linq;

    public static class EvaluationExportModelCreator
    {
        public static EvaluationExportModel Create(IEnumerable<EvaluationItemViewModel> evaluationItemViewModels, bool auditTrailAvailable, bool solventCorrectionPerformed)
        {
            var model = new EvaluationExportModel(EvaluationExportModel.CreateDefaultEntity());

            Initialize(model, evaluationItemViewModels, auditTrailAvailable, solventCorrectionPerformed);

            return model;
        }

        /// <summary>
        /// Works on an existing model as well as a fresh one; generic sections are always added
        /// before any item sections.
        /// </summary>
        public static void Initialize(EvaluationExportModel exportModel, IEnumerable<EvaluationItemViewModel> evaluationItemViewModels, bool auditTrailAvailable, bool solventCorrectionPerformed)
        {
            CreateGenericExportItems(exportModel, auditTrailAvailable, solventCorrectionPerformed);
            CreateEvaluationItemsExportItems(exportModel, evaluationItemViewModels);
        }

        private static void CreateGenericExportItems(EvaluationExportModel exportModel, bool auditTrailAvailable, bool solventCorrectionPerformed)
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

        private static void CreateEvaluationItemsExportItems(EvaluationExportModel exportModel, IEnumerable<EvaluationItemViewModel> evaluationItemViewModels)
        {
            // Items that match none of the five types are skipped without error; with an empty
            // sequence only the generic sections are added.
            foreach (EvaluationItemViewModel itemViewModel in evaluationItemViewModels)
            {
                // The model id is both the section key and the lookup key, so each section is
                // fetched back by it right after being added.
                var itemId = itemViewModel.ModelBase.Id;
                if (itemViewModel is SensorgramViewModel sensorgramVm)
                {
                    exportModel.AddSensorgramModel(itemId);
                    AddGroupSelectionModels(exportModel.GetSensorgramModel(itemId), sensorgramVm);
                }
                else if (itemViewModel is PlotViewModel plotVm)
                {
                    exportModel.AddPlotModel(itemId);
                    AddGroupSelectionModels(exportModel.GetPlotModel(itemId), plotVm);
                }
                else if (itemViewModel is KineticsAffinityViewModel kineticVm)
                {
                    // Kinetics/affinity sections additionally receive the item model's
                    // DefaultPurpose.
                    exportModel.AddKineticsAffinityModel(itemId, kineticVm.Model.DefaultPurpose);
                    AddGroupSelectionModels(exportModel.GetKineticsAffinityModel(itemId), kineticVm);
                }
                else if (itemViewModel is ConcentrationViewModel concentrationVm)
                {
                    exportModel.AddConcentrationModel(itemId);
                    AddGroupSelectionModels(exportModel.GetConcentrationModel(itemId), concentrationVm);
                }
                else if (itemViewModel is EpitopeBinningViewModel epitopeVm)
                {
                    exportModel.AddEpitopeBinningModel(itemId);
                    AddGroupSelectionModels(exportModel.GetEpitopeBinningModel(itemId), epitopeVm);
                }
            }
        }

        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, SensorgramViewModel viewModel)
        {
            // Cast throws if any group is not a CurveGroupViewModel. The second argument is always
            // false here, whereas the kinetics/affinity overload passes whether the group is
            // rejected.
            viewModel.ThumbnailListViewModel.Groups.Cast<Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels.CurveGroupViewModel>()
                .ToList()
                .ForEach(g => model.AddGroupSelectionModel(g.Group.GroupKey, false));
        }

        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, PlotViewModel viewModel)
        {
            viewModel.DashboardThumbnailsViewModel.ThumbnailGroups.Groups.Cast<Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels.CurveGroupViewModel>()
                    .ToList()
                    .ForEach(g => model.AddGroupSelectionModel(g.Group.GroupKey, false));
        }

        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, ConcentrationViewModel viewModel)
        {
            viewModel.Model.ThumbnailGroups.ToList()
                .ForEach(g => model.AddGroupSelectionModel(g.GroupKey, false));
        }

        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, EpitopeBinningViewModel viewModel)
        {
            viewModel.Model.GroupingModel.CurveGroups.ToList()
                .ForEach(g => model.AddGroupSelectionModel(g.GroupKey, false));
        }

        private static void AddGroupSelectionModels(EvaluationExportEvaluationItemBaseModel model, KineticsAffinityViewModel viewModel)
        {
            // The three current settings are captured first so that the finally block can decide
            // whether to restore them and what to restore.
            VisibleAcceptanceState previousVisibleAcceptanceState = viewModel.DashboardResultTableViewModel.VisibleAcceptanceState;
            // Differing counts mean classification filtering is currently hiding some series; for
            // example, 10 visible series against 12 when ignoring classifications counts as a
            // changed selection.
            bool didSelectionChange = viewModel.Model.VisibleSeriesModels.Count != viewModel.Model.VisibleSeriesModelsIgnoreClassifications.Count;
            bool previousShowRejected = viewModel.Model.ShowRejected;

            try
            {
                // Anything that narrows the view forces every setting open.
                // SeriesVisibilityChanged then refreshes the thumbnail groups, so rejected or
                // filtered groups exist before they are enumerated.
                if (!(previousVisibleAcceptanceState == VisibleAcceptanceState.All) || didSelectionChange || !previousShowRejected)
                {
                    viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = VisibleAcceptanceState.All;
                    viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = true;
                    viewModel.Model.ShowRejected = true;
                    viewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.SeriesVisibilityChanged();
                }

                // The second argument is true exactly for groups whose acceptance state is
                // Rejected.
                viewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.Groups.Cast<Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels.CurveGroupViewModel>()
                    .ToList()
                    .ForEach(
                        g => model.AddGroupSelectionModel(g.Group.GroupKey, g.AcceptanceState == GroupAcceptanceState.Rejected));
            }
            finally
            {
                // The same condition is recomputed from the captured values, so restoring happens
                // only when settings were changed, and it happens even if enumeration threw.
                // AlwaysIgnoreClassifications is reset to false, not to a captured value.
                if (!(previousVisibleAcceptanceState == VisibleAcceptanceState.All) || didSelectionChange || !previousShowRejected)
                {
                    viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = previousVisibleAcceptanceState;
                    viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = false;
                    viewModel.Model.ShowRejected = previousShowRejected;
                    viewModel.DashboardThumbnailsViewModel.KineticsThumbnailsViewModel.SeriesVisibilityChanged();
                }
            }
        }
    }
}
