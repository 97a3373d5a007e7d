/*
 * Builds the entries of a new-evaluation-item selection screen, each pairing an item type and
 * title with a command that opens or creates the matching tool or item. The constructor gives
 * export and report entries a null command while any run is running. It does the same for method
 * creation when the user is not a GxP user, and for solvent correction when there are no
 * corrections. Tool entries share one command factory that asks the show-tool callback before
 * creating a tool behind a progress display, while analysis entries call the model directly. The
 * model reports solvent correction back through the callback interface to change a subtitle, and
 * disposal drops held references once.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Properties;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    /// <summary>
    /// Model for creating new evaluation cycle items.
    /// </summary>
    public class NewEvaluationItemViewModel : ValidatingViewModel, ISolventCorrectionPerformedCallback
    {
        /// <summary>
        /// Progress service used by the tool commands built in CreateNewEvaluationItemCommand;
        /// Dispose clears it.
        /// </summary>
        private IProgressService _progressService;
        /// <summary>
        /// Callback that decides whether a tool is blocked, reused or newly created; each tool
        /// command reads this field when it runs.
        /// </summary>
        private IShowEvaluationToolCallback _showEvaluationToolCallback;
        /// <summary>
        /// Guards Dispose so the references are cleared only on the first call.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Supplies the availability flags and creates analysis items; the private setter lets
        /// Dispose clear it.
        /// </summary>
        private NewEvaluationItemModel Model { get; set; }

        public CreateNewItemViewModel CreateReportPointsItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateVariablesItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateChannelSettingsItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateEvaluationPropertiesItemViewModel { get; private set; }
        public CreateNewItemViewModel CreateCurveMarkersItemViewModel { get; private set; }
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
        /// These flags are read through the model on every access rather than stored in this class.
        /// </summary>
        public bool IsPredictionModelsItemAvailable => Model.IsPredictionModelsItemAvailable;
        public bool IsConcentrationItemAvailable => Model.IsConcentrationItemAvailable;
        public bool IsEpitopeBinningItemAvailable => Model.IsEpitopeBinningItemAvailable;
        public bool IsEpitopeBinningItemEnabled => Model.IsEpitopeBinningItemEnabled;
        public bool IsCreateMethodAvailable => Model.IsCreateMethodAvailable;
        /// <summary>
        /// The audit trail is offered exactly when method creation is not, so the two entries never
        /// appear together.
        /// </summary>
        public bool IsAuditTrailAvailable => !Model.IsCreateMethodAvailable;
        public bool IsExportJsonOrXmlAvailable => Model.IsExportJsonOrXmlAvailable;
        public CreateNewItemViewModel CreateExportToXmlOrJsonViewModel { get; private set; }

        /// <summary>
        /// Initializes instance.
        /// </summary>
        public NewEvaluationItemViewModel(NewEvaluationItemModel model, IProgressService progressService, IShowEvaluationToolCallback showEvaluationToolCallback)
        {
            _progressService = progressService;
            _showEvaluationToolCallback = showEvaluationToolCallback;
            Model = model;
            // Registers this instance so the model can later call SolventCorrectionPerformed.
            Model.SetSolventCorrectionPerformedCallback(this);

            // isGxPUser is false only for a user who holds the administrator role and neither the
            // user nor the developer role. For example, administrator plus developer gives true,
            // and any user without the administrator role also gives true.
            var isGxPUser = !(SecurityHandler.IsUserInRole("SolratoGxPadministrator") &&
                              !SecurityHandler.IsUserInRole("SolratoGxPuser") &&
                              !SecurityHandler.IsUserInRole("SolratoGxPdeveloper"));

            // Each tool entry gets its own command from CreateNewEvaluationItemCommand; the string
            // is the progress title shown while the tool is created.
            var createReportPointDefinitionsCommand = CreateNewEvaluationItemCommand(EvaluationToolType.ReportPointDefinitions, "Open report point editor");
            CreateReportPointsItemViewModel = new CreateNewItemViewModel(createReportPointDefinitionsCommand,
                EvaluationItemType.ReportPoints,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Report_points_Title);

            var createVariablesCommand = CreateNewEvaluationItemCommand(EvaluationToolType.Variables, "Open variable editor");
            CreateVariablesItemViewModel = new CreateNewItemViewModel(createVariablesCommand,
                EvaluationItemType.VariableTable,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Variables_Title);

            var createEvaluationPropertiesCommand = CreateNewEvaluationItemCommand(EvaluationToolType.EvaluationProperties, "Open evaluation properties");
            CreateEvaluationPropertiesItemViewModel = new CreateNewItemViewModel(createEvaluationPropertiesCommand,
                EvaluationItemType.Properties,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Evaluation_properties_Title);

            var createCurveMarkerDefinitionsCommand = CreateNewEvaluationItemCommand(EvaluationToolType.CurveMarkerDefinitions, "Open curve marker definitions");
            CreateCurveMarkersItemViewModel = new CreateNewItemViewModel(createCurveMarkerDefinitionsCommand,
                EvaluationItemType.CurveMarkerDefinition,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Curve_markers_Title);

            // While any run is running, the export entry gets a null command instead of the tool
            // command. The same rule applies to the XML/JSON export and to both report tool
            // entries below.
            var evaluationExportCommand = Model.IsAnyRunRunning ? null : CreateNewEvaluationItemCommand(EvaluationToolType.EvaluationExport, "Open export evaluation");
            CreateExportItemViewModel = new CreateNewItemViewModel(evaluationExportCommand,
                EvaluationItemType.Export,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Export_Title);

            // This progress title is built from the entry's own display text.
            var evaluationExportToXmlOrJsonCommand = Model.IsAnyRunRunning ? null : CreateNewEvaluationItemCommand(EvaluationToolType.EvaluationExportXmlOrJson, "Exporting evaluation to " + Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Export_JSON_or_XML);
            CreateExportToXmlOrJsonViewModel = new CreateNewItemViewModel(evaluationExportToXmlOrJsonCommand,
                EvaluationItemType.ExportXmlOrJson,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Export_JSON_or_XML);

            var reportToolCommand = Model.IsAnyRunRunning ? null : CreateNewEvaluationItemCommand(EvaluationToolType.ReportTool, "Preparing export");
            CreateReportExportItemViewModel = new CreateNewItemViewModel(reportToolCommand,
                EvaluationItemType.ReportTool,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_ReportTool_Title);

            var reportToolPdfCommand = Model.IsAnyRunRunning ? null : CreateNewEvaluationItemCommand(EvaluationToolType.ReportToolPdf, "Preparing export");
            CreateReportExportPdfItemViewModel = new CreateNewItemViewModel(reportToolPdfCommand,
                EvaluationItemType.ReportToolPdf,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_ReportToolPdf_Title);

            // Method creation gets a null command when isGxPUser is false, that is, for an
            // administrator-only user.
            var createMethodCommand = !isGxPUser ? null : CreateNewEvaluationItemCommand(EvaluationToolType.EvaluationMethod, "Open create method");
            CreateCreateMethodItemViewModel = new CreateNewItemViewModel(createMethodCommand,
                EvaluationItemType.CreateMethod,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Create_method_Title);

            // The audit trail entry always gets a command; whether it is offered depends on
            // IsAuditTrailAvailable.
            var createShowAuditTrailCommand = CreateNewEvaluationItemCommand(EvaluationToolType.ShowAuditTrail,
                "Show audit trail");
            CreateShowAuditTrailItemViewModel = new CreateNewItemViewModel(createShowAuditTrailCommand,
                EvaluationItemType.AuditTrail,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Show_audit_Title);

            // The analysis entries are built separately because they create model items directly
            // instead of going through the tool callback checks.
            CreateEvaluationItemViewModels(progressService);

            // Solvent correction gets a command only when the model has solvent corrections. Its
            // subtitle is "Applied" only when corrections exist and have already been performed,
            // and empty otherwise; later changes arrive through SolventCorrectionPerformed.
            CreateSolventCorrectionItemViewModel = new CreateNewItemViewModel(Model.SolventCorrectionModel.HaveSolventCorrections ? CreateNewEvaluationItemCommand(EvaluationToolType.SolventCorrection, "Open solvent correction") : null,
                EvaluationItemType.SolventCorrection,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Solvent_correction_Title,
                Model.SolventCorrectionModel.HaveSolventCorrections && Model.SolventCorrectionModel.SolventCorrectionPerformed ? "Applied" : string.Empty);

            // Prediction models always get a command here; whether the entry is offered depends on
            // IsPredictionModelsItemAvailable.
            var predictionModelsCommand = CreateNewEvaluationItemCommand(EvaluationToolType.PredictionModels, "Open prediction models");
            CreatePredictionModelsItemViewModel = new CreateNewItemViewModel(predictionModelsCommand,
                EvaluationItemType.PredictionModels,
                Resources.NewEvaluationItemViewModel_NewEvaluationItemViewModel_Prediction_models_Title);
        }

        /// <summary>
        /// Runs the curve markers entry's own command, so it passes through the same pending-update
        /// and existing-tool checks as choosing that entry.
        /// </summary>
        public void ShowCreateCurveMarkers()
        {
            CreateCurveMarkersItemViewModel.StartCommand.Execute(null);
        }

        /// <summary>
        /// The returned command stops at the first callback check that returns true: pending result
        /// updates for this tool type, an existing tool that was shown, or pending tool changes the
        /// user wants to keep. Only when all three return false is a new tool created, wrapped in a
        /// progress display with the given title.
        /// </summary>
        private DelegateCommand CreateNewEvaluationItemCommand(EvaluationToolType type, string progressTitle)
        {
            return new DelegateCommand(() =>
            {
                // Checked first, so a tool type with pending result updates is neither shown nor
                // created until they are reviewed.
                if (_showEvaluationToolCallback.HasPendingResultUpdatesThatMustBeReviewed(type))
                {
                    return;
                }

                // An existing tool of this type is reused, and the pending-changes prompt below is
                // not reached in that case.
                if (_showEvaluationToolCallback.ShowEvaluationToolIfExisting(type))
                {
                    return;
                }

                // Asked only when a new tool would be created; true leaves the current tool in
                // place.
                if (_showEvaluationToolCallback.HasPendingEvaluationToolChangesThatTheUserWantsToPreserve())
                {
                    return;
                }

                // The creation call is wrapped in ProgressShowingCommand with the shared progress
                // service and the given title, and runs immediately.
                new ProgressShowingCommand(new DelegateCommand(() => _showEvaluationToolCallback.CreateNewEvaluationTool(type)), _progressService, progressTitle).Execute(null);
            });
        }

        /// <summary>
        /// Creates evaluation cycle view model list for selection screen
        /// </summary>
        private void CreateEvaluationItemViewModels(IProgressService progressService)
        {
            // Each analysis entry wraps a model call in a progress-showing command with no
            // callback checks. Epitope binning, concentration, sensorgram and plot pass the model
            // type to create.
            CreateEpitopeBinningItemViewModel = new CreateNewItemViewModel(new ProgressShowingCommand(new DelegateCommand(() =>
            {
                Model.CreateEvaluationItemModel(typeof(EpitopeBinningModel));
            }), progressService, "Open epitope binning"),
                EvaluationItemType.EpitopeBinning, "Epitope binning");

            CreateConcentrationItemViewModel = new CreateNewItemViewModel(new ProgressShowingCommand(new DelegateCommand(() =>
            {
                Model.CreateEvaluationItemModel(typeof(ConcentrationModel));
            }), progressService, "Open concentration"),
                EvaluationItemType.Concentration, "Concentration");

            CreateSensorgramItemViewModel = new CreateNewItemViewModel(new ProgressShowingCommand(new DelegateCommand(() =>
            {
                Model.CreateEvaluationItemModel(typeof(SensorgramModel));
            }), progressService, "Open sensorgram"),
                EvaluationItemType.Sensorgram, "Sensorgram");

            CreatePlotItemViewModel = new CreateNewItemViewModel(new ProgressShowingCommand(new DelegateCommand(() =>
            {
                Model.CreateEvaluationItemModel(typeof(PlotModel));
            }), progressService, "Open plot"),
                EvaluationItemType.Plot, "Plot");

            // The three kinetics and affinity entries use one model method and differ only in the
            // purpose value they pass.
            CreateKineticItemViewModel = new CreateNewItemViewModel(new ProgressShowingCommand(new DelegateCommand(() =>
            {
                Model.CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose.Kinetics);
            }), progressService, "Open kinetics"),
                EvaluationItemType.Kinetic, "Kinetics");

            CreateAffinityItemViewModel = new CreateNewItemViewModel(new ProgressShowingCommand(new DelegateCommand(() =>
            {
                Model.CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose.Affinity);
            }), progressService, "Open affinity"),
                EvaluationItemType.Affinity, "Affinity");

            CreateKineticAndAffinityItemViewModel = new CreateNewItemViewModel(new ProgressShowingCommand(new DelegateCommand(() =>
            {
                Model.CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose.KineticsAffinity);
            }), progressService, "Open kinetics and affinity"),
                EvaluationItemType.KineticsAndAffinity, "Kinetics and affinity");
        }

        /// <summary>
        /// The model calls this through ISolventCorrectionPerformedCallback; only the solvent
        /// correction entry's subtitle changes, not its command.
        /// </summary>
        public void SolventCorrectionPerformed()
        {
            CreateSolventCorrectionItemViewModel.Subtitle = "Applied";
        }

        /// <summary>
        /// Clears references once, guarded by _disposed, and then calls the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Drops this instance's references to the model, the entry view models, the
                // callback and the progress service.
                Model = null;
                CreateReportPointsItemViewModel = null;
                CreateVariablesItemViewModel = null;
                CreateChannelSettingsItemViewModel = null;
                CreateCurveMarkersItemViewModel = null;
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

                // Set only after clearing, so later calls skip the block above.
                _disposed = true;
            }

            // The base Dispose runs on every call, whether or not the clearing block ran.
            base.Dispose(disposing);
        }
    }
}
