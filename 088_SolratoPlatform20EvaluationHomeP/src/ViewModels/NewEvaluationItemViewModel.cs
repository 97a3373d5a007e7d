/*
 * Builds the view models behind the tiles that open or create evaluation tools and evaluation
 * items, one CreateNewItemViewModel per tile, each holding a command, an item type and a title.
 * Tool tiles go through CreateNewEvaluationItemCommand, which checks a chain of guards on the
 * show-tool callback before asking it to create a tool under a progress display. Analysis tiles
 * (sensorgram, plot, kinetics and others) call the shared Model directly, also under progress. The
 * constructor registers this object with the model so that SolventCorrectionPerformed can later
 * mark the solvent correction tile as applied. Dispose drops the model, the callback, the progress
 * service and most tile view models.
 */
using System.Windows;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.HomePresentation.Properties;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;

namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels
{
    /// <summary>
    /// Implements ISolventCorrectionPerformedCallback so the model can report a finished solvent
    /// correction back to this view model, which then updates one tile's subtitle.
    /// </summary>
    public class NewEvaluationItemViewModel : ValidatingViewModel, ISolventCorrectionPerformedCallback
    {
        /// <summary>
        /// Both services are stored once in the constructor and read later inside command lambdas,
        /// so they must still be set whenever a tile command executes; Dispose sets them to null.
        /// </summary>
        private IProgressService _progressService;
        private IShowEvaluationToolCallback _showEvaluationToolCallback;
        /// <summary>
        /// Makes the cleanup in Dispose run only once, however many times Dispose is called.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Kept private; the view exposes only the availability flags below, which forward to it.
        /// </summary>
        private NewEvaluationItemModel Model { get; set; }
        public CreateNewItemViewModel CreateReportPointsItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateVariablesItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateChannelSettingsItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateEvaluationPropertiesItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateEditCurveMarkersItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateExportItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateReportExportItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateReportExportPdfItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateCreateMethodItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateShowAuditTrailItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateSensorgramItemViewModel { get; private set; }
        public CreateNewItemViewModel CreatePlotItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateConcentrationItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateEpitopeBinningItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateKineticItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateAffinityItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateKineticAndAffinityItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateSolventCorrectionItemViewModel { get; private set; }
        public CreateNewItemViewModel CreatePredictionModelsItemViewModel { get; private set; }
        /// <summary>
        /// These flags read the model on every access rather than caching a value, and nothing in
        /// this class raises a change notification for them.
        /// </summary>
        public bool IsPredictionModelsItemAvailable => Model.IsPredictionModelsItemAvailable;
        public bool IsConcentrationItemAvailable => Model.IsConcentrationItemAvailable;
        public bool IsEpitopeBinningItemAvailable => Model.IsEpitopeBinningItemAvailable;
        public bool IsEpitopeBinningItemEnabled => Model.IsEpitopeBinningItemEnabled;
        public bool IsCreateMethodAvailable => Model.IsCreateMethodAvailable;
        /// <summary>
        /// The inverse of IsCreateMethodAvailable, so exactly one of the create method and audit
        /// trail tiles is available at any time.
        /// </summary>
        public bool IsAuditTrailAvailable => !Model.IsCreateMethodAvailable;
        public bool IsExportJsonOrXmlAvailable => Model.IsExportJsonOrXmlAvailable;
        public CreateNewItemViewModel CreateExportToXmlOrJsonViewModel { get; private set; }

        /// <summary>
        /// Tile commands are decided once here from the user's roles and the model's current state,
        /// so later changes to those inputs do not rebuild any command.
        /// </summary>
        public NewEvaluationItemViewModel(SessionUser user, NewEvaluationItemModel model, IProgressService progressService, IShowEvaluationToolCallback showEvaluationToolCallback)
        {
            _progressService = progressService;
            _showEvaluationToolCallback = showEvaluationToolCallback;
            Model = model;
            // Registered before any tile is built, so a solvent correction the model reports from
            // then on reaches SolventCorrectionPerformed.
            Model.SetSolventCorrectionPerformedCallback(this);

            // True only for a user who holds the administrator role and holds neither the user
            // role nor the developer role; for example, a user holding both the administrator and
            // user roles gets false.
            var showAdministratorTools = user.HasRole("SolratoGxPadministrator") && !user.HasRole("SolratoGxPuser") && !user.HasRole("SolratoGxPdeveloper");

            var createReportPoints = CreateNewEvaluationItemCommand(EvaluationToolType.ReportPointDefinitions, "Open report point editor");
            CreateReportPointsItemViewModel = new CreateNewItemViewModel(createReportPoints, EvaluationItemType.ReportPoints, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Report_points_Title);

            var createVariables = CreateNewEvaluationItemCommand(EvaluationToolType.Variables, "Open variable editor");
            CreateVariablesItemViewModel = new CreateNewItemViewModel(createVariables, EvaluationItemType.VariableTable, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Variables_Title);

            var createEvaluationProperties = CreateNewEvaluationItemCommand(EvaluationToolType.EvaluationProperties, "Open evaluation properties");
            CreateEvaluationPropertiesItemViewModel = new CreateNewItemViewModel(createEvaluationProperties, EvaluationItemType.Properties, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Evaluation_properties_Title);

            var createEditCurveMarkers = CreateNewEvaluationItemCommand(EvaluationToolType.CurveMarkerDefinitions, "Open curve marker definitions");
            CreateEditCurveMarkersItemViewModel = new CreateNewItemViewModel(createEditCurveMarkers, EvaluationItemType.CurveMarkerDefinition, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Curve_markers_Title);

            // While any run is running, each of the four export tiles below receives null instead
            // of a command; the check happens once, at construction.
            var createExport = Model.IsAnyRunRunning ? null : CreateNewEvaluationItemCommand(EvaluationToolType.EvaluationExport, "Open export evaluation");
            CreateExportItemViewModel = new CreateNewItemViewModel(createExport, EvaluationItemType.Export, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Export_Title);

            var createReportExportToXmlOrJson = Model.IsAnyRunRunning ? null : CreateNewEvaluationItemCommand(EvaluationToolType.EvaluationExportXmlOrJson, "Exporting evaluation to " + Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Export_JSON_or_XML);
            CreateExportToXmlOrJsonViewModel = new CreateNewItemViewModel(createReportExportToXmlOrJson, EvaluationItemType.ExportXmlOrJson, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Export_JSON_or_XML);

            var createReportExport = Model.IsAnyRunRunning ? null : CreateNewEvaluationItemCommand(EvaluationToolType.ReportTool, "Preparing export");
            CreateReportExportItemViewModel = new CreateNewItemViewModel(createReportExport, EvaluationItemType.ReportTool, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_ReportTool_Title);

            var createReportExportPdf = Model.IsAnyRunRunning ? null : CreateNewEvaluationItemCommand(EvaluationToolType.ReportToolPdf, "Preparing export");
            CreateReportExportPdfItemViewModel = new CreateNewItemViewModel(createReportExportPdf, EvaluationItemType.ReportToolPdf, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_ReportToolPdf_Title);

            // The create method tile gets a null command exactly when showAdministratorTools is
            // true, so administrator-only users cannot start that tool from here.
            var createMethod = showAdministratorTools ? null : CreateNewEvaluationItemCommand(EvaluationToolType.EvaluationMethod, "Open create method");
            CreateCreateMethodItemViewModel = new CreateNewItemViewModel(createMethod, EvaluationItemType.CreateMethod, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Create_method_Title);

            var createShowAudit = CreateNewEvaluationItemCommand(EvaluationToolType.ShowAuditTrail, "Show audit trail");
            CreateShowAuditTrailItemViewModel = new CreateNewItemViewModel(createShowAudit, EvaluationItemType.AuditTrail, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Show_audit_Title);

            // Builds the analysis item tiles, which use the progress service passed in rather than
            // the stored field.
            CreateEvaluationItemViewModels(progressService);
            // The Applied subtitle is shown only when the model has solvent corrections and one
            // has already been performed; for example, corrections present but not yet performed
            // gives an empty subtitle.
            var solventCorrectionViewExisting = Model.SolventCorrectionModel.HaveSolventCorrections && Model.SolventCorrectionModel.SolventCorrectionPerformed;
            // Without solvent corrections the tile gets a null command, so no solvent correction
            // tool can be started from it.
            var createSolventCorrection = Model.SolventCorrectionModel.HaveSolventCorrections ? CreateNewEvaluationItemCommand(EvaluationToolType.SolventCorrection, "Open solvent correction") : null;
            CreateSolventCorrectionItemViewModel = new CreateNewItemViewModel(createSolventCorrection, EvaluationItemType.SolventCorrection, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Solvent_correction_Title, solventCorrectionViewExisting ? "Applied" : string.Empty);

            var createPredictionModels = CreateNewEvaluationItemCommand(EvaluationToolType.PredictionModels, "Open prediction models");
            CreatePredictionModelsItemViewModel = new CreateNewItemViewModel(createPredictionModels, EvaluationItemType.PredictionModels, Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Prediction_models_Title);
        }

        /// <summary>
        /// Runs the tile's own command, so this goes through the same guards and progress display
        /// as clicking the tile.
        /// </summary>
        public void ShowEditCurveMarkersTool() => CreateEditCurveMarkersItemViewModel.StartCommand.Execute(null);

        /// <summary>
        /// Also reuses the tile command, with the same guard chain as clicking the audit trail
        /// tile.
        /// </summary>
        public void ShowAuditTrailTool() => CreateShowAuditTrailItemViewModel.StartCommand.Execute(null);

        /// <summary>
        /// Returns a command that is evaluated lazily: nothing is checked until it executes, and
        /// each execution re-checks the callback's current state.
        /// </summary>
        private DelegateCommand CreateNewEvaluationItemCommand(EvaluationToolType type, string progressTitle)
        {
            return new DelegateCommand(() =>
            {
                // Checked first, so pending result updates block both showing an existing tool and
                // creating a new one.
                if (_showEvaluationToolCallback.HasPendingResultUpdatesThatMustBeReviewed(type)) return;
                // When a tool of this type already exists, the callback shows it and returns true,
                // so no duplicate tool is created.
                if (_showEvaluationToolCallback.ShowEvaluationToolIfExisting(type)) return;
                // Any pending tool changes the user wants to keep stop creation here, after the
                // existing-tool check, so reopening an existing tool is not blocked by them.
                if (_showEvaluationToolCallback.HasPendingEvaluationToolChangesThatTheUserWantsToPreserve()) return;

                // Creation is wrapped in a ProgressShowingCommand so the progress service shows
                // the given title while the callback builds the tool; the second text argument is
                // left empty.
                var createTool = new DelegateCommand(() => _showEvaluationToolCallback.CreateNewEvaluationTool(type));
                var command = new ProgressShowingCommand(createTool, _progressService, progressTitle, "");
                command.Execute(null);
            });
        }

        /// <summary>
        /// Unlike the tool tiles, these commands skip the callback's guard chain and ask the model
        /// directly to create an item model, either by model type or by kinetics and affinity
        /// purpose.
        /// </summary>
        private void CreateEvaluationItemViewModels(IProgressService progressService)
        {
            var createEpitopeBinning = new ProgressShowingCommand(new DelegateCommand(() => Model.CreateEvaluationItemModel(typeof(EpitopeBinningModel))), progressService, "Open epitope binning", "");
            CreateEpitopeBinningItemViewModel = new CreateNewItemViewModel(createEpitopeBinning, EvaluationItemType.EpitopeBinning, "Epitope binning");

            var createConcentration = new ProgressShowingCommand(new DelegateCommand(() => Model.CreateEvaluationItemModel(typeof(ConcentrationModel))), progressService, "Open concentration", "");
            CreateConcentrationItemViewModel = new CreateNewItemViewModel(createConcentration, EvaluationItemType.Concentration, "Concentration");

            var createSensorgram = new ProgressShowingCommand(new DelegateCommand(() => Model.CreateEvaluationItemModel(typeof(SensorgramModel))), progressService, "Open sensorgram", "");
            CreateSensorgramItemViewModel = new CreateNewItemViewModel(createSensorgram, EvaluationItemType.Sensorgram, "Sensorgram");

            var createPlot = new ProgressShowingCommand(new DelegateCommand(() => Model.CreateEvaluationItemModel(typeof(PlotModel))), progressService, "Open plot", "");
            CreatePlotItemViewModel = new CreateNewItemViewModel(createPlot, EvaluationItemType.Plot, "Plot");

            // The three kinetics and affinity tiles share one model method and differ only in the
            // KineticsAffinityPurpose value they pass.
            var createKinetic = new ProgressShowingCommand(new DelegateCommand(() => Model.CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose.Kinetics)), progressService, "Open kinetics", "");
            CreateKineticItemViewModel = new CreateNewItemViewModel(createKinetic, EvaluationItemType.Kinetic, "Kinetics");

            var createAffinity = new ProgressShowingCommand(new DelegateCommand(() => Model.CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose.Affinity)), progressService, "Open affinity", "");
            CreateAffinityItemViewModel = new CreateNewItemViewModel(createAffinity, EvaluationItemType.Affinity, "Affinity");

            var createKineticAndAffinity = new ProgressShowingCommand(new DelegateCommand(() => Model.CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose.KineticsAffinity)), progressService, "Open kinetics and affinity", "");
            CreateKineticAndAffinityItemViewModel = new CreateNewItemViewModel(createKineticAndAffinity, EvaluationItemType.KineticsAndAffinity, "Kinetics and affinity");
        }

        /// <summary>
        /// Called by the model through the callback registered in the constructor; it sets the same
        /// Applied subtitle that the constructor uses for an already performed correction.
        /// </summary>
        public void SolventCorrectionPerformed()
        {
            CreateSolventCorrectionItemViewModel.Subtitle = "Applied";
        }

        /// <summary>
        /// Guarded by _disposed, so repeated calls clear the references only the first time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Setting these to null releases the model, the tile view models and the services,
                // so the lambdas held by the tiles no longer keep them alive through this object.
                Model = null;
                CreateReportPointsItemViewModel = null;
                CreateVariablesItemViewModel = null;
                CreateChannelSettingsItemViewModel = null;
                CreateEditCurveMarkersItemViewModel = null;
                CreateExportItemViewModel = null;
                CreateCreateMethodItemViewModel = null;
                CreateShowAuditTrailItemViewModel = null;
                CreateConcentrationItemViewModel = null;
                CreateEpitopeBinningItemViewModel = null;
                CreateSensorgramItemViewModel = null;
                CreatePlotItemViewModel = null;
                CreateKineticAndAffinityItemViewModel = null;
                CreateSolventCorrectionItemViewModel = null;
                CreateEvaluationPropertiesItemViewModel = null;
                CreateKineticItemViewModel = null;
                CreateAffinityItemViewModel = null;
                _showEvaluationToolCallback = null;
                _progressService = null;
                _disposed = true;
            }
            // Runs outside the _disposed guard, so the base class is reached on every call, not
            // only the first.
            base.Dispose(disposing);
        }
    }
}
