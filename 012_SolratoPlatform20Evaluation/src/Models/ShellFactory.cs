/*
 * Connects an evaluation session and then builds the evaluation shell's object graph on it.
 * StartSession asks the ecosystem for a session on behalf of this evaluation client. On refusal it
 * throws the caught error, so App's catch handles it. A connected session also passes the licence
 * and role check before it is returned. CreateShellViewModel takes that session's info and creates
 * each service once. It hands the same instances to the data manager, main model and shell. The
 * session's licences and roles choose between GxP and non-GxP parts and decide which features are
 * enabled.
 */
using System;
using System.IO;
using System.Linq;
using Common.GateKeeper;
using Solrato.Platform20.Common.ActionHistory.ViewModels;
using Solrato.Platform20.Common.ApplicationInfo;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.LicenseManager.ApplicationDependent;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.SecurityManagement.ViewModels;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Data.MachineLearningService;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.Services;
using Solrato.Platform20.Evaluation.Services.ReportPointGeneration;
using Solrato.Platform20.Evaluation.ViewModels;
using Solrato.Platform20.Evaluation.MainBusiness.Models;

namespace Solrato.Platform20.Evaluation.Models
{
    /// <summary>
    /// Starts the licensed session and builds the evaluation shell on it.
    /// </summary>
    public static class ShellFactory
    {
        /// <summary>
        /// Connects the session; a refusal (licences, database or user) is thrown as it was caught.
        /// </summary>
        public static ISolratoSession StartSession(SolratoEcosystem ecosystem,
            DatabaseConnectionSettings databaseConnection, LicenseConfiguration licenseConfiguration)
        {
            // This client expects the database version it was built with and, not being the
            // exclusive client, never upgrades the database.
            var errorOrSession = ecosystem.TryConnectSession(licenseConfiguration, databaseConnection,
                new ClientVersion(CurrentApplication.Info.Version, DatabaseContext.CurrentDatabaseVersion, ClientType.Evaluation, false));
            // The connection result tests false when the session was refused; Result is read only
            // after this check.
            if (!errorOrSession)
            {
                errorOrSession.Error.Throw();
            }

            // Even a connected session goes through this check of the user's roles against the
            // session's licences before it is returned.
            SecurityHandler.AssertLicensesAndRolesMatch(errorOrSession.Result.SessionInfo.User, errorOrSession.Result.SessionInfo.Licenses);
            return errorOrSession.Result;
        }

        /// <summary>
        /// Only called with the info of a session that StartSession returned; the connection, user,
        /// roles and licences all come from it.
        /// </summary>
        internal static ShellViewModel CreateShellViewModel(SolratoSessionInfo session, IDialogService dialogService,
            IExceptionHandler exceptionHandler, ILogHandler logHandler)
        {
            // The same connection string feeds the signature, assay manager and result details
            // services, so all of them work on the session's database.
            var connectionString = session.Database.ConnectionString;
            // The handler gets the session user's roles; the data managers and the machine
            // learning managers below share this one instance.
            var securityHandler = SecurityHandler.CreateSecurityHandler(session.Database.ConnectionStringSettings, session.User.Roles.ToList());
            // Logs the session's user on (CurrentUser), whom the data manager names when runs and
            // evaluations are opened and saved.
            securityHandler.LogOnUser(new ExclusiveClientVersionUpdateConfirmationDialog(dialogService), ClientType.Evaluation);
            // Shared by the assay manager, the data manager and the shell, so progress from each
            // of them reaches the same service.
            var progressService = new ProgressService();
            // Shared by the main model and the shell.
            var serviceModeManager = new ServiceModeManager();
            // The GxP licence alone decides GxP mode: it picks the signature provider, whether a
            // signing model exists, and it is passed on to the main model.
            var isGxPMode = session.HasLicense(SolratoLicense.GxP);
            // The signature service gets the session user's name; this data manager also backs the
            // signing model and the preferences model.
            var artifactSignaturesDataManager = new ArtifactSignaturesDataManager(new ArtifactSignatureService(connectionString, session.User.Username));
            var assayManager = new AssayManager(new AssayManagerService(connectionString),
                isGxPMode
                    ? new ArtifactSignatureDataProvider(artifactSignaturesDataManager)
                    : new ArtifactSignatureNonGxPDataProvider(),
                dialogService, progressService, session, logHandler);
            // Without the GxP licence there is no signing; only GxP administrators edit the
            // signature preferences.
            var signingModel = isGxPMode
                ? new SigningModel(artifactSignaturesDataManager, assayManager, session.User, session.User.IsGxpUserOrAdministratorOnly)
                : null;
            // Chosen by role alone, apart from isGxPMode: a user without the GxP administrator
            // role gets a preferences model created as unavailable.
            var signaturesPreferencesModel = session.HasRole("SolratoGxPadministrator")
                ? new SignaturesPreferencesModel(artifactSignaturesDataManager, session.User)
                : SignaturesPreferencesModel.CreateAsUnavailable();

            // Features follow the session's licences; the Dual injection feature, for example,
            // sets the data manager's dual injection flag.
            var featureManager = Evaluation.ShellFactory.CreateFeatureManager(session.Licenses.Licenses);

            var reportPointGenerator = new ReportPointGenerator();
            // The despiker comes from configuration and, like the report point generator and curve
            // relationships, is shared by the data manager and the main model.
            var despiker = DespikerConfigurationReader.CreateDespiker();
            var curveRelationships = new CurveRelationshipsService(new CurveRelationshipsModel());
            // The data manager and the loader need each other; the connector stands in for the
            // loader until the main model factory connects it.
            var evaluationLoaderConnector = new EvaluationLoaderConnector();
            // The data manager receives the connector before any loader is connected to it.
            var dataManager = EvaluationDataManagerFactory.CreatEvaluationDataManager(evaluationLoaderConnector, reportPointGenerator,
                despiker, progressService, securityHandler, curveRelationships, new SimpleGxPToNonGxPEvaluationEntityMapper(),
                featureManager.IsAvailableFeature(InjectionFeatureValue.Dual));
            // The main model also gets the Data Integration licence flag and the two machine
            // learning data managers on the shared security handler. It gets the debug
            // configuration loaded for this database's connection alias.
            var mainModel = MainModelFactory.CreateMainModel(dataManager, evaluationLoaderConnector, assayManager, reportPointGenerator,
                despiker, curveRelationships, featureManager, isGxPMode, session.HasLicense(SolratoLicense.DataIntegration),
                new MachineLearningForEvaluationItemDataManager(new MachineLearningForEvaluationItemServiceFactory(), securityHandler),
                new MachineLearningForPredictionModelsEditorDataManager(new MachineLearningForPredictionModelsEditorServiceFactory(), securityHandler),
                IntelligentAnalysisDebugConfigurationFileHandler.LoadConfiguration(
                    IntelligentAnalysisDebugConfigurationFileHandler.IntelligentAnalysisDebugFileName, session.Database.DatabaseConnectionAlias),
                serviceModeManager, signingModel, signaturesPreferencesModel);

            // The service menu imports the predefined prediction models from the archive beside the exe.
            var machineLearningDataManager = new MachineLearningForServiceModeDataManager(new MachineLearningForServiceModeServiceFactory(), securityHandler,
                new MachineLearningForPredefinedPredictionModelsDataManager(
                    File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PredefinedPredictionModels.zip")), securityHandler, logHandler));

            // The About box lists the licences the session checked out.
            var licenseSource = session.Licenses.LicenseSource;
            // The gatekeeper's licence type is derived from the session's licence source, and the
            // session's licences are converted into licence manager features.
            var licenseManager = new CheckedOutLicenseManager(new GateKeeper(LicenseManagerFactory.LicenseTypeFromSource(licenseSource), licenseSource),
                licenseSource, new EvaluationFeatureToLicenseConverter(), session.Licenses.Licenses.Select(l => l.AsLicenseManagerFeature()));

            // The shell receives the Intelligent Analysis licence flag and a result details
            // provider on the session's connection string.
            return new ShellViewModel(new ShellModel(mainModel), dataManager, progressService, dialogService, securityHandler,
                exceptionHandler, assayManager, serviceModeManager, new HelpManager(null), logHandler, featureManager,
                licenseManager, machineLearningDataManager, session.HasLicense(SolratoLicense.IntelligentAnalysis),
                session, new ResultDetailsProvider(new ServiceFactory(connectionString)));
        }
    }
}
