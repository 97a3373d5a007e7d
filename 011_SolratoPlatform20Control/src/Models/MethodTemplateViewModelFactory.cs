/*
 * Builds the editor view model for a stored method template, choosing an MDL editor, an
 * immobilization editor or a method builder by the template's type. A caller first calls
 * PrepareMethod to parse the template's XML definition into a Method model and check its feature
 * licenses, then passes that model to CreateMethodTemplateViewModel. That method settles edit mode
 * and the GxP license rule, lets an optional callback refuse the template's instrument types, and
 * reduces those types to one instrument type family. From the family it builds included and
 * excluded configurations and a flow path provider, and writes the first included configuration
 * into the method model before constructing the editor. Errors there are logged and rethrown.
 */
namespace Solrato.Platform20.Control.Models
{
    using DAL.Entity.Models;
    using DAL.Data.Service;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Platform20.Common.Help;
    using Control.Interfaces.Navigation;
    using Control.MethodBuilderPresentation;
    using Platform20.Common.MethodBuilderModel.Models;
    using Platform20.Common.AssayManagement.Business.AssayManager;
    using Platform20.Common.DialogService;
    using Platform20.Common.Resources.Exceptions;
    using Platform20.Common.ExceptionManagement;
    using Control.Immobilization.ViewModels;
    using Platform20.Common.Positioning;
    using Platform20.Common.AssayManagement.Interfaces;
    using Control.MDLEditor.ViewModels;
    using Platform20.Common.LicenseManager;
    using Control.MethodBuilderPresentation.Gxp;
    using Interfaces;
    using Control.MethodBuilderModel;
    using Control.Common;
    using MethodBuilderPresentation.ViewModels;
    using Interfaces.MultiSystem;
    using Instruments.Series8.Views;
    using Instruments.Series1.Views;
    using Platform20.Common.MethodBuilderModel.Visitor;

    /// <summary>
    /// Every collaborator is injected once and kept in a read-only field; the methods change none
    /// of them, only the Method model passed in.
    /// </summary>
    public class MethodTemplateViewModelFactory
    {
        private readonly IHelpManager _help;
        private readonly ModularizationFactory _modularizationFactory;
        private readonly IInstrumentConfigurations _instrumentConfigurations;
        private readonly FullSystemConfigurations _fullSystemConfigurations;
        private readonly Interfaces.Mdl.IMdlPrerunnerProvider _mdlPrerunnerProvider;
        private readonly AssayManager _assayManager;
        private readonly IDialogService _dialogService;
        private readonly IControlSoftware _controlSoftware;
        private readonly Platform20.Common.Logging.ILogHandler _logHandler;
        private readonly Platform20.Common.SecurityManagement.SolratoSessionInfo _session;
        private readonly IInstrument _instrument;
        /// <summary>
        /// May be null; CheckSupportedInstrumentTypes then lets every template open.
        /// </summary>
        private readonly IMethodsSupportedInstrumentTypeCheckCallBack _methodOpenCallBack;
        public MethodTemplateViewModelFactory(IHelpManager help,
            ModularizationFactory modularizationFactory,
            IInstrumentConfigurations instrumentConfigurations,
            FullSystemConfigurations fullSystemConfigurations,
            Interfaces.Mdl.IMdlPrerunnerProvider mdlPrerunnerProvider,
            AssayManager assayManager,
            IDialogService dialogService,
            IControlSoftware controlSoftware,
            Platform20.Common.Logging.ILogHandler logHandler,
            Platform20.Common.SecurityManagement.SolratoSessionInfo session,
            IInstrument instrument,
            IMethodsSupportedInstrumentTypeCheckCallBack methodOpenCallBack)
        {
            this._help = help;
            this._modularizationFactory = modularizationFactory;
            this._instrumentConfigurations = instrumentConfigurations;
            this._fullSystemConfigurations = fullSystemConfigurations;
            this._mdlPrerunnerProvider = mdlPrerunnerProvider;
            this._assayManager = assayManager;
            this._dialogService = dialogService;
            this._controlSoftware = controlSoftware;
            this._logHandler = logHandler;
            this._session = session;
            this._instrument = instrument;
            this._methodOpenCallBack = methodOpenCallBack;
        }

        /// <summary>
        /// The methodModel should come from PrepareMethod for the same template: it is ignored for
        /// Mdl and cast to an immobilization method for Immobilization. Returns null when the
        /// callback refuses the instrument types or the template type has no editor.
        /// </summary>
        public FolderItemNavigationFlowViewModelBase<MethodTemplate> CreateMethodTemplateViewModel(MethodTemplate method, Method methodModel,
            IControlService controlService, IMainNavigationControl mainNavigationControl,
            Common.IInstrumentTypeSettings instrumentTypeSettings, MethodTemplateGxpInfo gxpInfo)
        {
            try
            {
                if (method.MethodTemplateType == MethodTemplateType.Mdl)
                {
                    // MDL templates return before the GxP license check, the instrument type check
                    // and the configuration building, so gxpInfo and methodModel are not used
                    // here.
                    return new MdlEditorMethodViewModel(method, controlService, mainNavigationControl, _assayManager, _controlSoftware, _dialogService, _mdlPrerunnerProvider);
                }

                // Edit mode holds for a published method or for a user with either GxP role; for
                // example, an unpublished method opened by a user with neither role gives false.
                var editMode = gxpInfo.IsPublishedMethod || _session.HasRole("SolratoGxPdeveloper") || _session.HasRole("SolratoGxPadministrator");
                // The exception thrown here passes through the catch block below, so it is logged
                // before the caller sees it.
                if (gxpInfo.IsPublishedMethod && !_session.HasLicense(SolratoLicense.GxP))
                {
                    throw new InvalidOperationException("You must have a GxP license active to open published methods.");
                }

                if (method.MethodTemplateType == MethodTemplateType.Immobilization || method.MethodTemplateType == MethodTemplateType.MethodRun)
                {
                    // A refusal gives null without an exception, so callers must handle a null
                    // editor.
                    if (!CheckSupportedInstrumentTypes(method))
                    {
                        return null;
                    }
                }

                // A template with a null SupportedInstrumentTypes list defaults to the
                // Solrato8Needle family; a None result is rejected just below.
                var families = method.SupportedInstrumentTypes?.Select(t => t.InstrumentType).ToInstrumentTypeFamily() ?? InstrumentTypeFamily.Solrato8Needle;

                if (families == InstrumentTypeFamily.None)
                {
                    throw new InvalidOperationException("A unique instrument type family must be selected.");
                }

                // The bottle flow path provider is built but not needed by either editor, so it is
                // discarded.
                var (activeConfigurations, flowSystemProvider, _) = CreateActiveConfigurations(instrumentTypeSettings, families);

                // First() throws when the instrument type settings include no type of this family.
                // The command configuration wrapper and the editor's system configuration come from
                // that first included configuration only, so the order of IncludedInstrumentTypes
                // decides which one is used.
                var firstConfiguration = activeConfigurations.Included.First();
                var instrumentConfiguration = firstConfiguration.MethodBuilderInstrumentConfiguration;
                var systemConfiguration = firstConfiguration.SystemConfiguration;
                // These assignments change the caller's method model, so the editor works with the
                // commands and volume calculation of the first included type.
                methodModel.InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration = instrumentConfiguration.CommandConfiguration;
                methodModel.InstrumentCommandConfigurationWrapper.VolumeCalculator = instrumentConfiguration.VolumeCalculator;

                switch (method.MethodTemplateType)
                {
                    case MethodTemplateType.Immobilization:

                        // The cast throws if methodModel is not an immobilization method, which
                        // PrepareMethod avoids by parsing Immobilization templates with
                        // GetImmobilizationMethod.
                        return new ImmobilizationMainViewModel(systemConfiguration.ImmobilizationChemistryConfiguration, method,
                            (Platform20.Common.MethodBuilderModel.Models.Immobilization.ImmobilizationMethod)methodModel, controlService, mainNavigationControl,
                            instrumentConfiguration.ImmobilizationMdlGenerator, _help, editMode,
                            gxpInfo, _controlSoftware, _assayManager, _dialogService, _logHandler,
                            _session, _instrument, instrumentTypeSettings,
                            systemConfiguration, activeConfigurations, flowSystemProvider);

                    case MethodTemplateType.MethodRun:

                        // The family converter gets both configuration sources and the type
                        // settings.
                        return new MethodBuilderMainViewModel(method, methodModel, controlService,
                            _dialogService, mainNavigationControl, _help, _modularizationFactory, editMode, gxpInfo,
                            _controlSoftware, _session, _assayManager, activeConfigurations, flowSystemProvider,
                            new MethodFamilyConverter(_instrumentConfigurations, _fullSystemConfigurations, instrumentTypeSettings));
                }

                // Only a template type with no case above, neither Mdl, Immobilization nor
                // MethodRun, reaches this line.
                return null;
            }
            catch (Exception ex)
            {
                // Logging and then using a bare throw keeps the original exception and its stack
                // trace for the caller.
                ExceptionManager.Instance.LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Passes the template name and its instrument type list to the callback as a one-entry
        /// dictionary; a null list is sent as an empty list, and a null callback counts as
        /// permission.
        /// </summary>
        private bool CheckSupportedInstrumentTypes(MethodTemplate methodTemplate)
        {
            var nameInstrumentTypesPair = new Dictionary<string, List<InstrumentType>>()
            {
                { methodTemplate.Name, methodTemplate.SupportedInstrumentTypes?.Select(x => x.InstrumentType).ToList() ?? new List<InstrumentType>() }
            };
            if (!(_methodOpenCallBack?.MethodOpened(nameInstrumentTypesPair) ?? true))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns true with a null model for Mdl, false for unknown types, and for the other types
        /// the parsed model. Parse errors from the definition are not caught here and reach the
        /// caller.
        /// </summary>
        public bool PrepareMethod(MethodTemplate method, out Method methodModel)
        {
            methodModel = null;
            switch (method.MethodTemplateType)
            {
                case MethodTemplateType.Mdl:
                    {
                        return true;
                    }
                case MethodTemplateType.Immobilization:
                    {
                        methodModel = GetMethodFromXml(method.Definition, method.MethodTemplateType);
                        return true;
                    }
                case MethodTemplateType.MethodRun:
                    {
                        methodModel = GetMethodFromXml(method.Definition, method.MethodTemplateType);
                        // Missing positioning settings and control type solutions are replaced
                        // with empty ones so the editor can rely on both being non-null.
                        if (methodModel.PositioningSettings == null)
                        {
                            methodModel.PositioningSettings = new PositioningSettings();
                        }

                        if (methodModel.ControlTypeSolutions == null)
                        {
                            methodModel.ControlTypeSolutions = new List<ControlTypeSolution>();
                        }
                        
                        // When the method uses features of unavailable extensions, the user sees
                        // which licenses are missing and false stops the open; methodModel stays
                        // set but should not be used.
                        var used = _modularizationFactory.FeatureManager.IsUsedFeaturesAvailable(methodModel);
                        if (!used)
                        {
                            var missingLicencesMessage = _modularizationFactory.FeatureManager.MissingLicensesForFeaturesMessage("This method uses features from unavailable extensions. " +
                                                                                                                                  "Please enable the extensions listed below to open the method.",
                                methodModel);
                            _dialogService.ShowMessageBoxError(missingLicencesMessage);
                            return false;
                        }

                        return true;
                    }
            }

            return false;
        }


        /// <summary>
        /// Returns null for any type other than MethodRun and Immobilization.
        /// </summary>
        private Method GetMethodFromXml(string methodDefinition, MethodTemplateType methodTemplateType)
        {
            Method methodModel = null;

            if (methodTemplateType == MethodTemplateType.MethodRun)
            {
                methodModel = Platform20.Common.MethodBuilderModel.Models.PersistHandler.GetMethod(methodDefinition);
            }

            if (methodTemplateType == MethodTemplateType.Immobilization)
            {
                methodModel = Platform20.Common.MethodBuilderModel.Models.PersistHandler.GetImmobilizationMethod(methodDefinition);
            }
            return methodModel;
        }

        /// <summary>
        /// Included types are those the settings enable for the family; excluded types are the
        /// family's remaining types. For example, if a family has three types and the settings
        /// include one, the first array gets one configuration and the second two.
        /// </summary>
        private (ActiveConfigurations activeConfigurations, FlowPathProvider flowSystemProvider, FlowPathProvider bottleSystemProvider) CreateActiveConfigurations(Common.IInstrumentTypeSettings instrumentTypeSettings, InstrumentTypeFamily instrumentTypeFamily)
        {
            var includedTypes = instrumentTypeSettings.IncludedInstrumentTypes(instrumentTypeFamily).ToList();
            // The instrument and system configuration lists come from the same type list in the
            // same order, so the Zip below pairs them by index for the same type.
            var includedConfigurations = includedTypes.Select(t => _instrumentConfigurations.GetConfiguration(t)).ToList();
            var includedSystemConfigurations = includedTypes.Select(t => _fullSystemConfigurations.GetConfigurationWithoutOptions(t)).ToList();

            var excludedTypes = instrumentTypeFamily.ToInstrumentTypes().Except(includedTypes).ToList();
            var excludedConfigurations = excludedTypes.Select(t => _instrumentConfigurations.GetConfiguration(t)).ToList();
            var excludedSystemConfigurations = excludedTypes.Select(t => _fullSystemConfigurations.GetConfigurationWithoutOptions(t)).ToList();

            // The Solrato1Needle family uses the Series1 view model factories; every other family
            // uses the Series8 ones.
            var viewModelFactories = instrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle
                ? Solrato1SeriesViewModelFactories.Instance as IViewModelFactories
                : Series8ViewModelFactories.Instance;


            var activeConfigurations = new ActiveConfigurations(includedConfigurations.Zip(includedSystemConfigurations, (m, s) => (m, s)).Select(p => new MethodBuilderConfiguration(p.m, p.s, viewModelFactories)).ToArray(),
                                                                 excludedConfigurations.Zip(excludedSystemConfigurations, (m, s) => (m, s)).Select(p => new MethodBuilderConfiguration(p.m, p.s, viewModelFactories)).ToArray());

            // Flow path providers are built from the included systems only.
            var (flowSystemProvider, bottleSystemProvider) = CreateFlowPathProviders(includedSystemConfigurations);

            return (activeConfigurations, flowSystemProvider, bottleSystemProvider);
        }

        /// <summary>
        /// Both providers share the flow cell numbers; only the flow system provider carries flow
        /// paths.
        /// </summary>
        private static (FlowPathProvider flowSystemProvider, FlowPathProvider bottleSystemProvider) CreateFlowPathProviders(IEnumerable<FullSystemConfiguration> includedSystemConfigurations)
        {
            var includedSystems = includedSystemConfigurations
                .Select(s => s.Capabilities.FlowSystemCapabilities)
                .ToList();

            // Max throws on an empty list, so a family with no included type fails here. Example:
            // systems with 4 and 2 flow cells per channel give 4, and the numbers below become 1
            // to 4.
            var numberOfFlowCellsPerChannel = includedSystems.Select(c => c.NumberOfFlowCellsPerChannel).Max();

            // Flow paths found in several included systems are kept once, by the default equality
            // of the flow path type.
            var allFlowPaths = includedSystems.SelectMany(c => c.FlowPaths).Distinct();

            var allPossibleFlowCellNumbers = Enumerable.Range(1, numberOfFlowCellsPerChannel).ToList();

            var flowSystemProvider = new FlowPathProvider(allPossibleFlowCellNumbers, allFlowPaths, true);
            // The bottle provider has the same flow cell numbers but no flow paths.
            var bottleSystemProvider = new FlowPathProvider(allPossibleFlowCellNumbers, Enumerable.Empty<InstrumentFlowPath>(), true);

            return (flowSystemProvider, bottleSystemProvider);
        }
    }
}
