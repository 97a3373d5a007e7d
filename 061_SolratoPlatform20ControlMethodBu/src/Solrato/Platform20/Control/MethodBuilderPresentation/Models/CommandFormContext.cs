/*
 * Holds everything a command's editing form needs: the command model, shared validation and error
 * services, the refresh hooks, and a CommandLevelFactory built for this command. The constructor
 * wires the factory so that every parameter view model it creates joins Updaters.AllControls, and
 * concentration unit selectors also join Updaters.ConcentrationUnits. The Refresh methods fan out
 * to those same aggregates. ChildContext passes every shared service unchanged and swaps only the
 * command, so child forms use the same refresh lists and error collection as their parent.
 */
using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.Commands;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;
using Solrato.Platform20.Control.Common.Components.Microplate;



namespace Solrato.Platform20.Control.MethodBuilderPresentation.Models
{
    /// <summary>
    /// Context to be used by command forms. 
    /// The context will contain things that are immutable for all commands: such as command identifier and parameter model factory.
    /// The context will also contain several actions that may happen when some values change: such as refresh of all mdl commands etc.
    /// </summary>
    public sealed class CommandFormContext
    {
        public CommandFormContext(
            IParameterModel parameterModel
            , IParametersValidationRouter validationRouter
            , ICommandModel command
            , CommandFormUpdaters updaters
            , IGroupColorProvider colorProvider
            , FlowPathCommandViewModel flowPathCommandViewModel
            , CommandCustomVariableSupportViewModel customVariables
            , CommandParameterErrors errors
            , IControlsHandler controlsHandler
            , IMethodRefresher cyclesControl
            ,LockState lockState)
        {
            // Every dependency except lockState is rejected when null, so later members can use
            // them without checks.
            ParameterModel = parameterModel ?? throw new ArgumentNullException(nameof(parameterModel));
            ValidationRouter = validationRouter ?? throw new ArgumentNullException(nameof(validationRouter));
            Command = command ?? throw new ArgumentNullException(nameof(command));
            Updaters = updaters ?? throw new ArgumentNullException(nameof(updaters));
            ColorProvider = colorProvider ?? throw new ArgumentNullException(nameof(colorProvider));
            FlowPathCommandViewModel = flowPathCommandViewModel ?? throw new ArgumentNullException(nameof(flowPathCommandViewModel));
            CustomVariables = customVariables ?? throw new ArgumentNullException(nameof(customVariables));
            Errors = errors ?? throw new ArgumentNullException(nameof(errors));
            ControlsHandler = controlsHandler ?? throw new ArgumentNullException(nameof(controlsHandler));
            CyclesControl = cyclesControl ?? throw new ArgumentNullException(nameof(cyclesControl));
            LockState = lockState;

            // The command itself is passed as the predip and mix value-change handler. The
            // concentration unit factory is tied to updaters.ConcentrationUnits, so unit selectors
            // created here are refreshed by RefreshConcentrationUnits.
            ViewModelFactory = new CommandLevelFactory(
                ValidationRouter
                , Command.ParameterContext
                , new ConcentrationUnitFactory(new ConcentrationUnitDisplayNameProvider(Command.ConcentrationUnitProvider), updaters.ConcentrationUnits),
                Updaters.AllControls,
                ControlsHandler,
                Command,
                lockState);

            // This must run after Command is assigned, because Identifier reads Command. Each
            // constructed context, child contexts included, adds one more adapter to the shared
            // Errors.
            Errors.Add(new ParameterModelErrorInfoAdapter(Identifier, ParameterModel));
        }

        ICommandModel Command { get; }
        CommandFormUpdaters Updaters { get; }
        IGroupColorProvider ColorProvider { get; }
        CommandParameterErrors Errors { get; }
        IControlsHandler ControlsHandler { get; }
        IMethodRefresher CyclesControl { get; }
        LockState LockState { get; }

        /// <summary>
        /// The color is looked up again on each read, not cached.
        /// </summary>
        public WellColor CommandColor => ColorProvider.GetColorFor(Command.PositioningGroup.PositioningGroupDataModel);

        public CommandIdentifier Identifier => Command.CommandIdentifier;
        public IParameterModel ParameterModel { get; }
        public IParametersValidationRouter ValidationRouter { get; }
        public CommandLevelFactory ViewModelFactory { get; }
        public FlowPathCommandViewModel FlowPathCommandViewModel { get; }
        public CommandCustomVariableSupportViewModel CustomVariables { get; }
        public IParameter<T> GetParameter<T>(string id) => Command.ParameterContext.GetParameter<T>(id);
        public IPositioningGroupModel PositioningGroup => Command.PositioningGroup;

        /// <summary>
        /// A key passes only when it has this command's assay step and command and its Cycle is -1.
        /// For example, a key for the same command with Cycle 0 returns false.
        /// </summary>
        public bool FilterParameters(ParameterKey key) => key.AssayStep == Identifier.AssayStep && key.Command == Identifier.Command && key.Cycle == -1;
        /// <summary>
        /// The child context shares every service with this one and wraps only
        /// Command.GetChild(childIndex). As a result, RefreshAll on either context also reaches the
        /// child's controls.
        /// </summary>
        public CommandFormContext ChildContext(int childIndex)
            => new CommandFormContext(ParameterModel, ValidationRouter, Command.GetChild(childIndex), Updaters, ColorProvider, FlowPathCommandViewModel, CustomVariables, Errors, ControlsHandler, CyclesControl, LockState);
        /// <summary>
        /// This refreshes each view model the factory registered in AllControls, including those
        /// created through child contexts.
        /// </summary>
        public void RefreshAll() => Updaters.AllControls.Refresh();
        public void RefreshConcentrationUnits() => Updaters.ConcentrationUnits.Refresh();
        public void RefreshFlowPaths(FlowPathProvider flowPathProvider) => Updaters.FlowPaths.Refresh(flowPathProvider);
        public void RefreshCycles() => CyclesControl.RefreshCycles();
    }
}
