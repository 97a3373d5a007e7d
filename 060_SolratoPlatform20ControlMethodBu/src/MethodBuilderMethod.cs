/*
 * Builds and wires together the editing services for one method: a positioning handler, a
 * repositioner, a controls handler, an aggregate parameter model, a compatibility handler,
 * positioning settings and a bridged pair of hotel-position and cycle selection handlers. Services
 * that depend on configuration draw on the first active configuration, while the parameter model
 * gets one child per configuration. Parameter changes rerun positioning, and positioning updates
 * trigger a compatibility update. The compatibility handler holds this instance as its callback,
 * and CompatibilityUpdated forwards to the injected callback. Dispose detaches the positioning
 * handler's event from this instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility;
using Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility.Loading;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    /// <summary>
    /// CA1062 is suppressed, so public members here do not null-check their arguments; the
    /// constructor checks only method and activeConfigurations.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Instance is always created through static factory.")]
    public sealed class MethodBuilderMethod : ICompatibilityHandlerCallBack, IDisposable
    {
        private readonly IMethodBuilderMethodCallBack _methodBuilderMethodCallBack;
        /// <summary>
        /// Guards Dispose so the positioning subscription is removed at most once.
        /// </summary>
        private bool _disposed;

        public MethodBuilderMethod(
            Platform20.Common.MethodBuilderModel.Models.Method method,
            ActiveConfigurations activeConfigurations,
            IDialogService dialogService,
            bool isGxPPublishedMode,
            MethodFamilyConverter methodFamilyConverter,
            IMethodBuilderMethodCallBack methodBuilderMethodCallBack)
        {
            // May be null; CompatibilityUpdated then forwards nothing.
            _methodBuilderMethodCallBack = methodBuilderMethodCallBack;
            Method = method ?? throw new ArgumentNullException(nameof(method));
            ActiveConfigurations = activeConfigurations ?? throw new ArgumentNullException(nameof(activeConfigurations));
            MethodFamilyConverter = methodFamilyConverter;

            // Using SelectionHandlerBridger to seperate the responsibility of mapping selections between the different components.
            SelectionHandler = new SelectionHandlerBridger<HotelPosition, CycleIdentifier>(new SelectionHandler<HotelPosition>(), new SelectionHandler<CycleIdentifier>(), new MethodBuilderSelectionMapper(method));

            // First() throws InvalidOperationException if ActiveConfigurations.All is empty; this
            // configuration supplies the positioner, series finders, needles and volume calculator
            // used below, and the retrievers and command factories used in CreateAssayStepControl.
            GuidingConfiguration = ActiveConfigurations.All.First();

            // Prepare shared instances for the services managed by the method builder
            var seriesFinder = method is ImmobilizationMethod
                                   ? GuidingConfiguration.MethodBuilderInstrumentConfiguration.ImmobilizationSeriesFinder
                                   : GuidingConfiguration.MethodBuilderInstrumentConfiguration.MethodBuilderSeriesFinder;
            // Created before the repositioner, controls handler, parameter models and positioning
            // settings, which all receive this same instance.
            PositioningHandler = new PositioningHandler(Method, dialogService, GuidingConfiguration.MethodBuilderInstrumentConfiguration.Positioner, GuidingConfiguration.SystemConfiguration.Capabilities.Needles, GuidingConfiguration.MethodBuilderInstrumentConfiguration.VolumeCalculator, seriesFinder);
            // Each positioning update calls UpdateCompatibility; Dispose removes this
            // subscription.
            PositioningHandler.PositioningUpdated += OnRepositioning;

            // Needle capabilities here come from the first Included configuration, and First()
            // throws if Included is empty.
            Repositioner = new RepositioningHandler(Method, new SolutionBottle(Method, isGxPPublishedMode),
                isGxPPublishedMode,
                PositioningHandler,
                ActiveConfigurations.Included.First().SystemConfiguration.Capabilities.Needles,
                dialogService);

            ControlSolutionHandler = new ControlsHandler(method, isGxPPublishedMode, PositioningHandler); //PositioningHandler is the "M" in "MVC"
            // One ParameterModel per entry of ActiveConfigurations.All, each built from that
            // configuration's instrument type and command parameter definer and sharing the method
            // and controls handler; e.g. two active configurations give an aggregate of two child
            // models.
            ParameterModel = new AggregateParameterModel(activeConfigurations.All.Select(cfg => new ParameterModel(cfg.SystemConfiguration.InstrumentKey.InstrumentType, Method, cfg.MethodBuilderInstrumentConfiguration.CommandParameterDefiner, ControlSolutionHandler)).ToList());
            // Any parameter change reruns positioning for the whole method, whichever keys
            // changed.
            ParameterModel.ParametersChanged += ParametersChanged;
            // Passes this instance as the ICompatibilityHandlerCallBack, so the handler can reach
            // CompatibilityUpdated.
            CompatibilityHandler = new CompatibilityHandler(activeConfigurations, this);
            // HotelSelectionHandler reads SelectionHandler, so this line must stay after the
            // bridger is created.
            PositioningSettings = new PositioningSettingsModel(method, PositioningHandler, HotelSelectionHandler, new GroupColorProviderAdapter(new MethodBuilderWellColorProvider()), isGxPPublishedMode);
            MethodLoadCompatibilityChecker = new AggregateCompatibilityChecker(new Interfaces.ICompatibilityChecker[] {
                new PositioningDirectionNotSupportedCompatibilityChecker( new System.Collections.Generic.Dictionary<PositioningDirection, PositioningDirection>()
                {
                    //These are checkes that are only applicable for method load.
                    // (all four corner directions of this version are supported, so none is mapped)
                }) });
        }

        private void ParametersChanged(System.Collections.Generic.IEnumerable<ParameterKey> key, IParameterModel model)
        {
            PositioningHandler.RunPositioning();
        }

        public MethodFamilyConverter MethodFamilyConverter { get; }
        public CompatibilityHandler CompatibilityHandler { get; }

        /// <summary>
        /// The two selection handlers must be mapped and synced which is done by this inner handler
        /// </summary>
        private SelectionHandlerBridger<HotelPosition, CycleIdentifier> SelectionHandler { get; }

        private MethodBuilderConfiguration GuidingConfiguration { get; }

        /// <summary>
        /// The method beeing edited
        /// </summary>
        public Platform20.Common.MethodBuilderModel.Models.Method Method { get; }

        public ActiveConfigurations ActiveConfigurations { get; }

        public IFullParameterModel ParameterModel { get; }

        public IControlsHandler ControlSolutionHandler { get; }
        public IRepositioner Repositioner { get; }
        public PositioningHandler PositioningHandler { get; }
        public ISelectionHandler<HotelPosition> HotelSelectionHandler => SelectionHandler.Selection1;
        public ISelectionHandler<CycleIdentifier> CycleSelectionHandler => SelectionHandler.Selection2;
        public PositioningSettingsModel PositioningSettings { get; }

        private Interfaces.ICompatibilityChecker MethodLoadCompatibilityChecker { get; }

        /// <summary>
        /// Joins the load checker's messages for the current method, one per line; if the checker
        /// yields none, the result is an empty string.
        /// </summary>
        public string FixMethodIncompatibilitiesAndCompileInfoMessages()
        {
            return string.Join(Environment.NewLine, MethodLoadCompatibilityChecker.GetCompatibilityError(Method));
        }

        /// <summary>
        /// Creates the model for the assay step with the specified id.
        /// </summary>
        /// <exception cref="ArgumentException">No assay step has the specified id.</exception>
        public IAssayStepModel CreateAssayStepControl(Guid assayStepId)
        {
            // Edit the method assay step according to the selected step
            if (!Method.AssaySteps.TryGetStepWithId(assayStepId, out var selectedStep))
            {
                throw new ArgumentException("No assay step matches the specified step");
            }

            // The step model gets the shared aggregate parameter model plus the guiding
            // configuration's positioning group retrievers and command factories.
            return new AssayStepModel(ParameterModel, Method, selectedStep, GuidingConfiguration.MethodBuilderInstrumentConfiguration.PositioningGroupRetrievers.MethodBuilderConfiguration, GuidingConfiguration.MethodBuilderInstrumentConfiguration.CommandFactories.MethodBuilderConfiguration);
        }

        private void OnRepositioning(object sender, EventArgs e)
        {
            UpdateCompatibility();
        }

        public void UpdateCompatibility()
        {
            // Re-evaluates compatibility of the current method with the active configurations held
            // by the handler.
            CompatibilityHandler.UpdateCompatibility(Method);
        }

        /// <summary>
        /// Callback entry from CompatibilityHandler; forwards only when a callback was supplied to
        /// the constructor.
        /// </summary>
        public void CompatibilityUpdated()
        {
            _methodBuilderMethodCallBack?.CompatibilityUpdated();
        }

        public void Dispose()
        {
            // Calls after the first do nothing.
            if (!_disposed)
            {
                PositioningHandler.PositioningUpdated -= OnRepositioning;
                _disposed = true;
            }
        }
    }
}
