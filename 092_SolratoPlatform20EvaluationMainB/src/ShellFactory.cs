/*
 * Wires up the evaluation business objects for headless use. It opens a licensed session, builds
 * the services, data manager, main model and evaluation factory from that session's database
 * settings, user and checked-out licences, and returns the pieces the caller needs as a tuple.
 * Order matters: the session must exist before anything that reads sessionInfo, the feature
 * manager before the data manager and factory, and the main model before the loader that the
 * connector finally receives. A refused session surfaces as a single SolratoSessionException taken
 * out of the aggregate error.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.ApplicationInfo;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.LicenseManager.LicenseMapping;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Data.MachineLearningService;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.MainBusiness.Models;
using Solrato.Platform20.Evaluation.Services;
using Solrato.Platform20.Evaluation.Services.ReportPointGeneration;

namespace Solrato.Platform20.Evaluation
{
    /// <summary>
    /// Builds the evaluation shell without windows for automation (the Insight server): the session
    /// with its licence checkout, and the main model with its loader, factory and data manager.
    /// </summary>
    public static class ShellFactory
    {
        /// <summary>
        /// Throws SolratoSessionException when the session is refused (licences or user); other
        /// session errors are thrown as they were caught.
        /// </summary>
        public static (IDialogService, IProgressService, IServiceModeManager, ISolratoSession, INavigator, IEvaluationDataManager, MainModel)
            CreateShellForAutomation(string connectionString, IEnumerable<string> roles, LicenseConfiguration licenseConfiguration)
        {
            // The session comes first because every later service reads its database settings, its
            // user name or its licences.
            var session = StartSession(SolratoEcosystem.CreateAutomationEcosystem(roles), connectionString, licenseConfiguration);
            var sessionInfo = session.SessionInfo;

            // Headless: every question is answered with Yes, as the template sequence does without a UI.
            IDialogService dialogService = ConstantDialogService.YesDialogService;
            var progressService = new ProgressService();
            var serviceModeManager = new ServiceModeManager();
            // Navigator and security handler both use the session's connection string settings,
            // not the raw connectionString argument.
            var navigator = new Navigator(sessionInfo.Database.ConnectionStringSettings);
            // roles is enumerated again here after the ecosystem was built from it, so it must be
            // a sequence that can be enumerated more than once.
            var securityHandler = SecurityHandler.CreateSecurityHandler(sessionInfo.Database.ConnectionStringSettings, roles.ToList());

            // Automation runs without GxP signing (the server uses a non-GxP feature).
            const bool isGxPMode = false;
            // Signatures come from the non-GxP data provider, in line with isGxPMode being false.
            var assayManager = new AssayManager(new DAL.Data.Service.AssayManagerService.AssayManagerService(sessionInfo.Database.ConnectionString), new ArtifactSignatureNonGxPDataProvider(),
                dialogService, progressService, sessionInfo, LogManager.Instance);

            // Features follow only from the licences the session checked out. The dual injection
            // flag below is read from this set once, when the data manager is built.
            var featureManager = CreateFeatureManager(sessionInfo.Licenses.Licenses);
            IReportPointGenerator reportPointGenerator = new ReportPointGenerator();
            var despiker = DespikerConfigurationReader.CreateDespiker();
            var curveRelationships = new CurveRelationshipsService(new CurveRelationshipsModel());
            var machineLearningForEvaluationItemDataManager = new MachineLearningForEvaluationItemDataManager(new MachineLearningForEvaluationItemServiceFactory(), securityHandler);
            var machineLearningForPredictionModelsEditorDataManager = new MachineLearningForPredictionModelsEditorDataManager(new MachineLearningForPredictionModelsEditorServiceFactory(), securityHandler);

            // The data manager needs the loader and the loader needs the data manager, so the
            // connector stands in until the loader is built.
            var evaluationLoaderConnector = new EvaluationLoaderConnector();
            // The same loader connector goes both to the template data manager and to the data
            // manager itself, so both reach the loader once it is connected at the end.
            var dataManager = new EvaluationDataManager(
                new EvaluationTemplateDataManager(evaluationLoaderConnector, reportPointGenerator, securityHandler, progressService),
                new EvaluationServiceFactory(), evaluationLoaderConnector, reportPointGenerator, despiker, progressService, securityHandler,
                curveRelationships, new SimpleGxPToNonGxPEvaluationEntityMapper(), GetPredefinedFittingModelsFilename(),
                featureManager.IsAvailableFeature(EvaluationManagement.Features.InjectionFeatureValue.Dual),
                new EvaluationArtifactSignatureProvider(new ArtifactSignatureDataProvider(new ArtifactSignaturesDataManager(
                    new ArtifactSignatureService(sessionInfo.Database.ConnectionString, sessionInfo.User.Username)))));

            // This single checker instance is shared by the save manager, the main model and the
            // loader.
            var evaluationMethodFeatureChecker = new EvaluationMethodFeatureChecker(reportPointGenerator);
            var evaluationMethodSaveManager = new EvaluationMethodSaveManager(assayManager, dataManager, featureManager, evaluationMethodFeatureChecker);
            // The sixth argument is null here, and signature preferences are created as
            // unavailable.
            var mainModel = new MainModel(dataManager, evaluationMethodSaveManager, assayManager, featureManager, evaluationMethodFeatureChecker,
                null, SignaturesPreferencesModel.CreateAsUnavailable(), isGxPMode);

            // No classification info provider: the item factory of this version keeps it unused.
            var evaluationFactory = new EvaluationFactory(dataManager, reportPointGenerator, despiker, curveRelationships, evaluationMethodSaveManager,
                featureManager, isGxPMode, true, machineLearningForEvaluationItemDataManager, machineLearningForPredictionModelsEditorDataManager,
                IntelligentAnalysisDebugConfigurationFileHandler.CreateConfigurationWithAllOptionsDisabled(), serviceModeManager,
                new XyValuesBeforeDespikingModifier(), null);
            // This must run before the tuple is returned, because the data manager reaches the
            // loader only through this connector. The main model fills two of the loader's
            // parameters.
            evaluationLoaderConnector.Connect(new EvaluationLoader(evaluationFactory, featureManager, mainModel, mainModel, evaluationMethodFeatureChecker));

            // The dialog service returned is the constant Yes service, so callers get its answers
            // too.
            return (dialogService, progressService, serviceModeManager, session, navigator, dataManager, mainModel);
        }

        private static ISolratoSession StartSession(SolratoEcosystem ecosystem, string connectionString, LicenseConfiguration licenseConfiguration)
        {
            // The alias is a fixed label. The connection always uses the SQL client provider with
            // SQL authentication and the given string.
            var databaseConnection = DatabaseConnectionSettings.FromConnectionString("Alias", DatabaseConnectionSettings.SqlClientProvider,
                DatabaseAuthenticationType.SqlAuthentication, connectionString);
            // Identifies this client as an Evaluation client at the running application's version
            // and the database version this code expects.
            var clientVersion = new ClientVersion(CurrentApplication.Info.Version, DatabaseContext.CurrentDatabaseVersion, ClientType.Evaluation, true);

            // The result converts to bool: false means no session was connected and Error holds
            // the cause.
            var errorOrSession = ecosystem.TryConnectSession(licenseConfiguration, databaseConnection, clientVersion);
            if (!errorOrSession)
            {
                // A refused licence is collected together with any database error; the refusal is
                // the one the server answers, so it is thrown on its own.
                try
                {
                    // Rethrows the stored error. When it is an AggregateException holding any
                    // SolratoSessionException, only the first of those escapes, and every other
                    // exception propagates unchanged.
                    errorOrSession.Error.Throw();
                }
                catch (AggregateException e) when (e.InnerExceptions.OfType<SolratoSessionException>().Any())
                {
                    throw e.InnerExceptions.OfType<SolratoSessionException>().First();
                }
            }

            // Reached on success and returns the connected session.
            return errorOrSession.Result;
        }

        /// <summary>
        /// Maps the checked-out licences to their features through the evaluation licence definitions.
        /// </summary>
        public static IFeatureManager CreateFeatureManager(IEnumerable<SolratoLicense> checkedOutLicenses)
        {
            // Only the License part of each checked-out licence is mapped, and the feature manager
            // keeps the same mapper.
            var mapper = new LicenseToFeatureMapper(Models.EvaluationLicenseDefinitions.CreateLicenseDefinitions());
            return new FeatureManager(mapper.FeaturesOfLicenses(checkedOutLicenses.Select(l => l.License)), mapper);
        }

        private static string GetPredefinedFittingModelsFilename()
        {
            var installationLocation = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).FullName;
            // The path is resolved against the application's base directory: a setting
            // 'models.xml' names that file inside the base folder, and an absolute setting
            // replaces the base entirely. A missing setting makes Get return null, and
            // Path.Combine then throws ArgumentNullException.
            return Path.Combine(installationLocation, ConfigurationManager.AppSettings.Get("PredefinedFittingModelsFilename"));
        }
    }
}
