/*
 * Builds the view model pair for one immobilization command: a form that depends on the command
 * type, and a TieCommandViewModel header. Both come from a single parameter context, name view
 * model, flow path view model, comment view model, validation router and lock state.
 * CreateImmobilizationCommand assembles these shared pieces, lets CreateCommandForm pick and
 * construct the form, and then builds the header around the form's errors. It wires the comment
 * selection provider to the header only after the header exists.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Immobilization.Business;
using Solrato.Platform20.Control.Immobilization.Models;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.Commands;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.Immobilization.ViewModels.CommandViewModels;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    internal sealed class ImmobilizationCommandViewModelFactory
    {
        private readonly Method _method;
        private readonly IImmobilizationParameterProvider _parameterProvider;
        private readonly IPositioningGroupRetriever _positioningGroupRetriever;
        private readonly IWellColorProvider _wellColor;
        private readonly LockState _lockState;

        public ImmobilizationCommandViewModelFactory(Method method,
            IImmobilizationParameterProvider parameterProvider,
            IPositioningGroupRetriever positioningGroupRetriever,
            IWellColorProvider wellColor,
            LockState lockState)
        {
            _method = method;
            _parameterProvider = parameterProvider;
            _positioningGroupRetriever = positioningGroupRetriever;
            _wellColor = wellColor;
            _lockState = lockState;
        }

        public ImmobilizationCommand CreateImmobilizationCommand(BaseImmobilizationCommand immobilizationCommand,
            AssayStepImmobilization assayStep, 
            FlowPathProvider flowPathProvider,
            bool isCustomMode,
            bool is8NeedleFamily,
            IFlowPathModel flowPathModel,
            IFlowPathCommandViewModelCallback flowPathCommandViewModelCallback,
            ICopyRemoveCallback copyRemoveCallback,
            ICycleViewModelCallback cycleViewModelCallback,
            ICommandSelectionSynchronizer commandSelectionSynchronizer)
        {
            // The facade is keyed by the step's transient id and the command's unique id. Every
            // parameter model below reads and writes through it, so the form and the header edit
            // the same values.
            var commandParameterContext = _parameterProvider.CreateCommandParameterFacade(assayStep.TransientUniqueId, immobilizationCommand.UniqueId);

            // The selection provider is created before the header it refers to exists. It is
            // linked to that header only by AssignTieCommand further down.
            var commandCommentSelectionProvider = new CommandCommentSelectionProvider();
            var commandCommentViewModel = new CommandCommentViewModel(commandParameterContext.GetParameter<string>(ParameterIds.Comment), _lockState, commandCommentSelectionProvider);

            var flowPathCommandViewModel = new FlowPathCommandViewModel(flowPathProvider, flowPathModel, _lockState, flowPathCommandViewModelCallback);

            // One router per command is shared by the parameter view models and the form.
            // CreateCommandForm also registers the colour-refresh revalidator on it.
            var validationRouter = _parameterProvider.CreateValidationRouter();

            var parameterMaxLengthProvider = new ParameterMaxLengthProvider();
            var parameterModelsFactory = new ParameterModelsFactory(commandParameterContext, parameterMaxLengthProvider);
            var parameterViewModelsFactory = new ParameterViewModelsFactory(validationRouter, _lockState, new NullControlsHandler(false));

            // This single name view model is given to the header and also to the inject and wash
            // forms, so both show the same edited name.
            var nameViewModel = parameterViewModelsFactory.CreateStringParameter(parameterModelsFactory.CreateStringParameter(ParameterIds.CommandName));
            IImmobilizationCommandForm immobilizationCommandForm = CreateCommandForm(commandParameterContext, parameterModelsFactory,
                parameterViewModelsFactory, immobilizationCommand, assayStep, isCustomMode, is8NeedleFamily,
                flowPathCommandViewModel, commandCommentViewModel, nameViewModel, validationRouter, cycleViewModelCallback);

            var commandTypeName = commandParameterContext.GetParameter<string>(ParameterIds.CommandTypeName);
            // The collected errors have the form as their only source, and the header uses them to
            // report the command's parameter errors.
            var commandParameterErrors = new CommandParameterErrors();
            commandParameterErrors.Add(immobilizationCommandForm);

            // Remove and copy are offered only when the lock state is unlocked, the mode is
            // custom, and the command is neither a ligand analyte command nor a ligand aim-for
            // inject. For example, an unlocked custom-mode Analyte command for which
            // LigandCommand.Is reports the ligand case gets false.
            bool isEnabled = !_lockState.IsLocked && !LigandCommand.Is(immobilizationCommand, CommandType.Analyte) && immobilizationCommand.CommandType != CommandType.ImmobilizationLigandAimForInject && isCustomMode;
            var commandViewModel = new TieCommandViewModel(nameViewModel, commandTypeName, _lockState, flowPathCommandViewModel, commandCommentViewModel,
                commandParameterErrors, copyRemoveCallback, commandSelectionSynchronizer, new EmptyWarningStatusProvider(), _lockState.IsLocked) { IsRemoveAvailable = isEnabled, IsCopyAvailable = isEnabled };           

            // This completes the link that could not be made at construction, because the header
            // needed the comment view model first.
            commandCommentSelectionProvider.AssignTieCommand(commandViewModel);

            return new ImmobilizationCommand(immobilizationCommandForm, commandViewModel);
        }

        private IImmobilizationCommandForm CreateCommandForm(
            IParameterContext commandParameterContext,
            ParameterModelsFactory parameterModelsFactory,
            ParameterViewModelsFactory parameterViewModelsFactory,
            BaseImmobilizationCommand immobilizationCommand,
            AssayStepImmobilization assayStep,
            bool isCustomMode,
            bool is8NeedleFamily,
            FlowPathCommandViewModel flowPathCommandViewModel,
            CommandCommentViewModel commandCommentViewModel,
            StringParameterViewModel nameViewModel,
            IParametersValidationRouter validationRouter,
            ICycleViewModelCallback cycleViewModelCallback)
        {
            // The colour provider is bound to this assay step, so the colours reflect that step's
            // first cycle run.
            CommandColorProvider commandColorProvider = new CommandColorProvider(_wellColor, assayStep);
            CommandPositioningGroupModel commandPositioningGroupModel = new CommandPositioningGroupModel(_method, assayStep, immobilizationCommand, _positioningGroupRetriever);
            // Any parameter with the Solution identifier triggers a revalidation, and the only
            // effect of that revalidation is refreshing the command colour through the cycle
            // callback.
            validationRouter.Register(key => key.Identifier == ParameterIds.Solution, new UpdateColorRevalidatorAdapter(cycleViewModelCallback));

            // Cases are tried in order, so the guarded Analyte case must stay above the plain one.
            // Plain Analyte therefore receives only the commands that LigandCommand.Is reports as
            // ligand analyte commands.
            switch (immobilizationCommand.CommandType)
            {
                // A non-ligand analyte command gets the inject form.
                case CommandType.Analyte when !LigandCommand.Is(immobilizationCommand, CommandType.Analyte):
                    return new CommandInjectViewModel(commandParameterContext, parameterModelsFactory, parameterViewModelsFactory, immobilizationCommand, flowPathCommandViewModel, commandCommentViewModel,
                        commandPositioningGroupModel, nameViewModel, isCustomMode, _lockState, validationRouter, commandColorProvider);
                // A ligand analyte command gets the ligand form, which receives no name view
                // model.
                case CommandType.Analyte:
                    return new CommandLigandViewModel(commandParameterContext, parameterModelsFactory, parameterViewModelsFactory, immobilizationCommand, flowPathCommandViewModel,
                        commandCommentViewModel, commandPositioningGroupModel, isCustomMode, _lockState, validationRouter, commandColorProvider);
                case CommandType.Wash:
                    return new CommandWashViewModel(parameterModelsFactory, parameterViewModelsFactory, immobilizationCommand, flowPathCommandViewModel, commandCommentViewModel,
                        commandPositioningGroupModel, nameViewModel, isCustomMode, _lockState, validationRouter, commandColorProvider);
                case CommandType.ImmobilizationLigandAimForInject:
                    // The hard cast throws InvalidCastException if a command with this type is not
                    // a LigandAimForImmobilizationCommand.
                    AimForCommandProvider aimForCommandCalculationModel =
                                new AimForCommandProvider((LigandAimForImmobilizationCommand)immobilizationCommand, assayStep);
                    // Only this form receives is8NeedleFamily and the cycle callback directly.
                    return new CommandLigandAimForViewModel(commandParameterContext, parameterModelsFactory, parameterViewModelsFactory, immobilizationCommand, flowPathCommandViewModel, commandCommentViewModel,
                        commandPositioningGroupModel, isCustomMode, is8NeedleFamily, aimForCommandCalculationModel, _lockState, validationRouter, cycleViewModelCallback, commandColorProvider);

                case CommandType.ImmobilizationLigandTestInjection:
                    // The test-inject form is the only one that receives the assay step itself.
                    return new CommandLigandTestInjectViewModel(assayStep, commandParameterContext, parameterModelsFactory, parameterViewModelsFactory, immobilizationCommand, flowPathCommandViewModel,
                        commandCommentViewModel, commandPositioningGroupModel, isCustomMode, _lockState, validationRouter, commandColorProvider);
            }

            // Every case returns, so only command types outside the switch reach this line and are
            // rejected.
            throw new ArgumentException("Invalid command type.", nameof(immobilizationCommand));
        }
    }
}
