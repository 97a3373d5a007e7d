/*
 * Builds the object graph behind the main window, and opens and checks the user session.
 * CreateShellView feeds a configuration pipeline and passes it to an instrument configuration
 * module. The pipeline reads instrument.ini and option.ini files found below the executable's
 * folder, plus a system-agnostic config file. The module also receives the instrument's connected
 * descriptor. Around this it constructs the instrument, services, assay manager and signing
 * components, choosing these by GxP license and role, and hands them all to ShellViewModel. App
 * calls StartSession first and passes the resulting session info to CreateShellView.
 */
namespace Solrato.Platform20.Control
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
    using Solrato.Platform20.Common.AssayManagement.Interfaces;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.ExceptionManagement;
    using Solrato.Platform20.Common.FeatureManagement;
    using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
    using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
    using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;
    using Solrato.Platform20.Common.Integrity;
    using Solrato.Platform20.Common.LicenseManager;
    using Solrato.Platform20.Common.LicenseManager.LicenseMapping;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.Notifications;
    using Solrato.Platform20.Common.SecurityManagement;
    using Solrato.Platform20.Common.SecurityManagement.Models;
    using Solrato.Platform20.Common.SecurityManagement.Navigation;
    using Solrato.Platform20.Common.Services;
    using Solrato.Platform20.Control.ApplicationManagement;
    using Solrato.Platform20.Control.Common.Configuration;
    using Solrato.Platform20.Control.GriffinServices;
    using Solrato.Platform20.Control.Interfaces.MultiSystem;
    using Solrato.Platform20.Control.InstrumentManagement;
    using Solrato.Platform20.Control.InstrumentManagement.Handlers;
    using Solrato.Platform20.Control.InstrumentManagement.Mdl;
    using Solrato.Platform20.Control.Interfaces.Mdl;
    using Solrato.Platform20.Control.Models;
    using Solrato.Platform20.Control.ViewModels;
    using Solrato.Platform20.Control.Views;
    using Solrato.Platform20.DAL.Data.Service;
    using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
    using Solrato.Platform20.DAL.Entity.Models;
    using Instrument = Solrato.Platform20.Control.InstrumentManagement.Instrument;
    using Viking.Pipeline;
    using static Viking.Pipeline.PipelineCore;

    /// <summary>
    /// Responsible for creating the entire application for run.
    /// </summary>
    public static class ShellFactory
    {
        /// <summary>
        /// Resolved through GetAbsolutePathFromExeRelativePath against the executable's folder, not
        /// the current directory.
        /// </summary>
        private const string InstrumentDefinitionsBaseDirectory = "system";
        private const string OptionsDefinitionsBaseDirectory = "options";
        private const string SystemAgnosticConfigurationFileName = "Control.InstrumentManagement.dll.config";

        private static IDialogService _dialogService;

        /// <summary>
        /// Creates and initializes the complete main view, and all helper objects needed for the
        /// main view to execute in this application.
        /// </summary>
        /// <param name="session">
        /// The user session.
        /// </param>
        /// <param name="navigator">
        /// The ui navigator.
        /// </param>
        /// <param name="dialogService">
        /// The dialog service.
        /// </param>
        /// <param name="exceptionHandler">
        /// The exception handler. 
        /// </param>
        /// <param name="logHandler">
        /// The log handler.
        /// </param>
        /// <param name="integrityChecker">
        /// Integrity check resources.
        /// </param>
        /// <returns>
        /// The main shell.
        /// </returns> 
        public static ShellView CreateShellView(
            SolratoSessionInfo session,
            INavigator navigator,
            IDialogService dialogService,
            IExceptionHandler exceptionHandler,
            ILogHandler logHandler,
            IIntegrityCheck integrityChecker)
        {
            _dialogService = dialogService;

            // This one outputs object is passed both to the Instrument and, through its
            // ConnectedInstrumentDescriptor, to the configuration module. That links the connected
            // instrument to the configuration derived for it.
            var instrumentPipelineOutputs = new InstrumentPipelineOutputs();

            var configurationLoader = new ConfigurationLoaderModule(
                GetStage<IEnumerable<InstrumentDefinition>>("Read all available instrument definitions", ReadInstrumentDefinitions),
                GetStage<IEnumerable<OptionDefinition>>("Read all available option definitions", ReadOptionDefinitions),
                GetAbsolutePathFromExeRelativePath(SystemAgnosticConfigurationFileName).AsPipelineConstant());

            var instrumentConfiguration = new InstrumentConfigurationModule(
                configurationLoader.InstrumentConfiguration,
                configurationLoader.MethodBuilderConfiguration,
                instrumentPipelineOutputs.ConnectedInstrumentDescriptor);

            var notificationManager = new NotificationManager();

            // The service factory and the assay manager service share the session's database
            // connection string.
            var serviceFactory = new ServiceFactory(session.Database.ConnectionString);

            var assayManagerService = new AssayManagerService(session.Database.ConnectionString);

            var moduleHandlerManager = new ModuleHandlerManager();

            var instrumentCommunicationFactory = new InstrumentCommunicationFactory();

            var waitForTemperatureService = new WaitForTemperature();

            var instrumentConnectionMasterSwitch = new InstrumentConnectionMasterSwitch();

            var runMethodTemplateProvider = new RunMethodTemplateProvider();

            // waitForTemperatureService fills two constructor parameters with the same object.
            var instrument = new Instrument(
                serviceFactory,
                session.SoftwareVersion,
                dialogService,
                exceptionHandler,
                moduleHandlerManager,
                instrumentCommunicationFactory,
                waitForTemperatureService,
                waitForTemperatureService,
                instrumentConfiguration.ConnectedInstrumentConfiguration,
                configurationLoader.SystemAgnosticConfiguration,
                instrumentPipelineOutputs,
                instrumentConnectionMasterSwitch,
                runMethodTemplateProvider);

            // The factory is created before the instrument, because Instrument takes it in its
            // constructor, and only afterwards is given the instrument. This closes the two-way
            // link.
            instrumentCommunicationFactory.AssignInstrument(instrument);

            var progressService = new ProgressService();

            var applicationManager = new ApplicationManager(
                dialogService,
                notificationManager,
                instrumentConfiguration.ConnectedInstrumentConfiguration);

            // The license decides both the signature data provider chosen below and whether a
            // SigningModel exists.
            var hasGxpLicense = session.HasLicense(SolratoLicense.GxP);

            var artifactSignaturesDataManager = CreateArtifactSignaturesDataManager(session);

            IArtifactSignatureDataProvider artifactSignatureDataProvider;
            if (hasGxpLicense)
            {
                artifactSignatureDataProvider = new ArtifactSignatureDataProvider(artifactSignaturesDataManager);
            }
            else
            {
                artifactSignatureDataProvider = new ArtifactSignatureNonGxPDataProvider();
            }

            var assayManager = new AssayManager(
                assayManagerService,
                artifactSignatureDataProvider,
                dialogService,
                progressService,
                session,
                logHandler);

            var isGxpUserOrAdministratorOnly = session.User.IsGxpUserOrAdministratorOnly;

            // Without a GxP license, ShellViewModel receives null for signing.
            var signingModel = hasGxpLicense
                ? new SigningModel(artifactSignaturesDataManager, assayManager, session.User, isGxpUserOrAdministratorOnly)
                : null;

            // A derived pipeline value: a null connected configuration maps to
            // ToolDefinitions.Empty, so the service host never receives null tools.
            var toolDefinitions = UnaryOperation(
                instrumentConfiguration.ConnectedInstrumentConfiguration,
                "Get tools from connected instrument's configuration",
                (FullSystemConfiguration cfg) => cfg?.ToolDefinitions ?? ToolDefinitions.Empty);

            var griffinServiceHost = new GriffinServiceHost(dialogService, serviceFactory, toolDefinitions);

            // The instrument object fills four separate constructor parameters. The prerunner
            // array below is built from values read once with GetValue(), so which instrument
            // types it includes is fixed at this point.
            var controlSoftware = new ControlSoftware(
                logHandler,
                dialogService,
                instrument,
                instrument,
                instrument,
                instrument,
                assayManager,
                session,
                serviceFactory,
                griffinServiceHost,
                // Only instrument types the loader built a method builder configuration for (it
                // builds none for SolratoT200) give a prerunner.
                new[] { InstrumentType.Solrato8K, InstrumentType.SolratoT200 }
                    .Where(configurationLoader.MethodBuilderConfiguration.GetValue().HasConfigurationForInstrument)
                    .Select(instrumentType => configurationLoader.MethodBuilderInstrumentConfiguration.GetValue().GetConfiguration(instrumentType).MdlCommandConfiguration)
                    .ToArray());

            var commonViewModelManager = new CommonViewModelManager();

            // When the control software raises ConfigurationReloaded, the loader re-reads the
            // definition and config files.
            controlSoftware.ConfigurationReloaded +=
                (sender, args) =>
                {
                    configurationLoader.RereadConfiguration();
                };

            // Features come from the licenses checked out for this session.
            var featureManager = CreateFeatureManager(session.Licenses.Licenses);

            var standbyStarter = new StandbyStarter(instrument);

            var mdlPrerannerProvider = new MdlPrerunnerProvider(configurationLoader.InstrumentConfiguration);

            // Only the role SolratoGxPadministrator gets an editable preferences model; others
            // get the unavailable one.
            var signaturesPreferencesModel = session.HasRole("SolratoGxPadministrator")
                ? new SignaturesPreferencesModel(artifactSignaturesDataManager, session.User)
                : SignaturesPreferencesModel.CreateAsUnavailable();

            // Several arguments are snapshots taken now with GetValue(). Others, such as
            // ConfigurationReadErrors and ConnectedInstrumentFullMethodBuilderConfiguration, are
            // passed as the loader and module members themselves.
            var shellViewModel = new ShellViewModel(
                dialogService,
                session,
                navigator,
                featureManager,
                configurationLoader.MethodBuilderInstrumentConfiguration.GetValue(),
                instrumentConfiguration.AllMethodBuilderConfigurations.GetValue(),
                configurationLoader.InstrumentConfiguration.GetValue(),
                mdlPrerannerProvider,
                logHandler,
                controlSoftware,
                progressService,
                assayManager,
                applicationManager,
                commonViewModelManager,
                serviceFactory,
                instrument,
                standbyStarter,
                configurationLoader.ConfigurationReadErrors,
                notificationManager,
                integrityChecker,
                signaturesPreferencesModel,
                signingModel,
                instrumentConfiguration.ConnectedInstrumentFullMethodBuilderConfiguration,
                runMethodTemplateProvider);

            return new ShellView { ViewModel = shellViewModel };
        }

        private static ArtifactSignaturesDataManager CreateArtifactSignaturesDataManager(SolratoSessionInfo session)
        {
            // The signature service is built with both the session's connection string and the
            // logged-in user's name.
            return new ArtifactSignaturesDataManager(new ArtifactSignatureService(session.Database.ConnectionString, session.User.Username));
        }

        private static IPipelineStage<T> GetStage<T>(string name, Func<T> func)
        {
            // The name is a readable label for the stage; func supplies its data.
            return new DataRetrievalPipelineStage<T>(name, func);
        }

        /// <summary>
        /// Starts a session.
        /// </summary>
        /// <param name="ecosystem">The primitive collections of logic and data that enables the session.</param>
        /// <param name="databaseConnection">Database connection settings</param>
        /// <param name="licenseManager">License connection settings</param>
        /// <returns>A new session</returns>
        public static ISolratoSession StartSession(
            SolratoEcosystem ecosystem,
            DatabaseConnectionSettings databaseConnection,
            LicenseConfiguration licenseManager)
        {
            // The result is tested as a boolean; false means it carries an Error instead of a
            // session.
            var errorOrSession =
                ecosystem.TryConnectSession(
                    licenseManager,
                    databaseConnection,
                    SecurityHandler.GetClientVersionFromAppConfig(ClientType.Control));

            if (!errorOrSession)
            {
                // The connection error is raised here and reaches the catch blocks in
                // App.OnStartup.
                errorOrSession.Error.Throw();
            }

            var session = errorOrSession.Result.SessionInfo;

            // The user's roles are checked against the checked-out licenses before the session is
            // handed back.
            SecurityHandler.AssertLicensesAndRolesMatch(
                session.User,
                session.Licenses);

            return errorOrSession.Result;
        }

        /// <summary>
        /// Create the feature manager.
        /// </summary>
        /// <param name="checkedOutLicenses">Licenses we have checked out.</param>
        /// <returns>The featuremanager.</returns>
        public static IFeatureManager CreateFeatureManager(IEnumerable<SolratoLicense> checkedOutLicenses)
        {
            // The mapper turns license identifiers into features; the FeatureManager keeps both
            // the resulting features and the mapper.
            var mapper = new LicenseToFeatureMapper(ControlLicenseDefinitions.GetLicenseDefinitions());
            return new FeatureManager(
                mapper.FeaturesOfLicenses(checkedOutLicenses.Select(l => l.License)),
                mapper);
        }

        public static IEnumerable<InstrumentDefinition> ReadInstrumentDefinitions()
        {
            // Finds every file named instrument.ini at any depth under the "system" folder and
            // parses each one. For example, system/A/instrument.ini and system/B/instrument.ini
            // give two definitions. Because Select is deferred, files are read and parsed only
            // when the result is enumerated, so read or parse errors surface then.
            return
                FileFinder
                .FindAllFilesInDirectories(
                    new[]
                    {
                        GetAbsolutePathFromExeRelativePath(InstrumentDefinitionsBaseDirectory),
                    },
                    "instrument.ini",
                    SearchOption.AllDirectories)
                .Select(filename => File.ReadAllText(filename))
                .Select(file => InstrumentDefinition.FromIniFile(new StringReader(file)));
        }

        public static IEnumerable<OptionDefinition> ReadOptionDefinitions()
        {
            // Same as ReadInstrumentDefinitions, but for option.ini files under "options".
            return
                FileFinder
                .FindAllFilesInDirectories(
                    new[]
                    {
                        GetAbsolutePathFromExeRelativePath(OptionsDefinitionsBaseDirectory),
                    },
                    "option.ini",
                    SearchOption.AllDirectories)
                .Select(filename => File.ReadAllText(filename))
                .Select(file => OptionDefinition.FromIniFile(new StringReader(file)));
        }

        private static string GetAbsolutePathFromExeRelativePath(string path)
        {
            // Example: with the entry assembly at C:\App\Control.exe, "system" becomes
            // C:\App\system, whatever the current directory is.
            return Path.Combine(
                Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
                path);
        }
    }
}
