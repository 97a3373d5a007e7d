/*
 * Builds the full view-model graph for one method builder command and wraps it in a
 * MethodBuilderCommand. The constructor keeps settings shared by every command: the lock state,
 * feature flags, parameter model, handlers and injection types. CreateNewMethodBuilderCommand
 * creates per-command parts such as the comment, flow path, custom variable, validation and error
 * objects. It ties them together in a CommandFormContext, builds the tie view model, and then
 * picks the form view model class from the command type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform16.Common.Validation.DefaultRanges;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.Commands;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels;
using InjectionType = Solrato.Platform20.Common.MethodBuilderModel.Models.InjectionType;
using ParameterIds = Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterIds;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    public sealed class MethodBuilderCommandViewModelFactory
    {
        private readonly IList<InjectionTypeViewModel> _injectionTypes;
        private readonly LockState _lockState;
        private readonly bool _isDilutionSupported;
        private readonly bool _isPreWashSupported;
        private readonly IFullParameterModel _parameterModel;
        private readonly IControlsHandler _controlsHandler;
        private readonly IGroupColorProvider _colorProvider;
        private readonly IMethodRefresher _cycleControl;

        /// <summary>
        /// This is read on each CreateNewMethodBuilderCommand call, so a change affects only
        /// commands created afterwards.
        /// </summary>
        public FlowPathProvider FlowPathProvider { get; set; }

        /// <summary>
        /// Injection types are wrapped eagerly here, so an injection type without a display name
        /// throws from the constructor. Only colorProvider and cycleControl are null-checked.
        /// </summary>
        public MethodBuilderCommandViewModelFactory(
            IEnumerable<InjectionType> injectionTypes,
            LockState lockState,
            bool isDilutionSupported,
            bool isPreWashSupported,
            IFullParameterModel parameterModel,
            IControlsHandler controlsHandler, 
            IGroupColorProvider colorProvider,
            IMethodRefresher cycleControl)
        {
            _injectionTypes = injectionTypes.Select(injectionType => new InjectionTypeViewModel(injectionType)).ToList();
            _lockState = lockState;
            _isDilutionSupported = isDilutionSupported;
            _isPreWashSupported = isPreWashSupported;
            _parameterModel = parameterModel;
            _controlsHandler = controlsHandler;
            _colorProvider = colorProvider ?? throw new ArgumentNullException(nameof(colorProvider));
            _cycleControl = cycleControl ?? throw new ArgumentNullException(nameof(cycleControl));
        }

        public IMethodBuilderCommand CreateNewMethodBuilderCommand(
            ICommandModel commandModel,
            IFlowPathCommandViewModelCallback flowPathCommandViewModelCallback,
            ICopyRemoveCallback copyRemoveCallback,
            ICommandSelectionSynchronizer commandSelectionSynchronizer)
        {
            var commandFacade = commandModel.ParameterContext;

            // The comment view model needs the selection provider, and the tie view model needs
            // the comment view model. The provider is therefore created empty and given the tie
            // command only after that command exists.
            var commentSelectionProvider = new CommandCommentSelectionProvider();
            var commandCommentViewModel = CreateCommandCommentViewModel(commandFacade, commentSelectionProvider);
            var flowPathCommandViewModel = new FlowPathCommandViewModel(
                FlowPathProvider,
                commandModel.FlowPath,
                _lockState,
                flowPathCommandViewModelCallback);

            // One error collection is shared by the custom-variable view model, the form context
            // and the tie command, so errors added to it are visible to all three.
            var errors = new CommandParameterErrors();
            var parametersValidationRouter = new ParametersValidationRouter(_parameterModel);

            var variableViewModel = new CommandCustomVariableSupportViewModel(
                            commandModel.CustomVariables,
                            _lockState,
                            _parameterModel,
                            commandModel.CommandIdentifier);
            errors.Add(variableViewModel);


            var parameterMaxLengthProvider = new ParameterMaxLengthProvider();
            var parameterModelsFactory = new ParameterModelsFactory(commandFacade, parameterMaxLengthProvider);
            var parameterViewModelsFactory = new ParameterViewModelsFactory(
                parametersValidationRouter,
                _lockState,
                _controlsHandler);

            var commandFormUpdaters = new CommandFormUpdaters();
            // The flow path view model is registered as an updater before the form context is
            // built from commandFormUpdaters.
            commandFormUpdaters.FlowPaths.Add(flowPathCommandViewModel);



            var formContext = new CommandFormContext(
                _parameterModel,
                parametersValidationRouter,
                commandModel,
                commandFormUpdaters,
                _colorProvider,
                flowPathCommandViewModel,
                variableViewModel,
                errors,
                _controlsHandler,
                _cycleControl,
                _lockState);

            // The command's color, taken from the form context, is applied before the flow path
            // models are created.
            flowPathCommandViewModel.RefreshCommandColor(formContext.CommandColor);
            flowPathCommandViewModel.CreateFlowPathModels();

            var tieCommandViewModel = CreateTieCommandViewModel(
                commandFacade,
                parameterModelsFactory,
                parameterViewModelsFactory,
                flowPathCommandViewModel,
                commandCommentViewModel,
                errors,
                copyRemoveCallback,
                commandSelectionSynchronizer,
                commandModel.CommandType);

            commentSelectionProvider.AssignTieCommand(tieCommandViewModel);

            ICommandForm form;
            switch (commandModel.CommandType)
            {
                case CommandType.Capture:
                    form = new CommandCaptureViewModel(formContext, commandCommentViewModel);
                    break;
                case CommandType.Enhancement:
                    form = new CommandEnhancementViewModel(formContext, commandCommentViewModel);
                    break;
                // Analyte and General commands share one form class. Each form receives its own
                // list of the configured injection types.
                case CommandType.Analyte:
                case CommandType.General:
                    form = new CommandAnalyteViewModel(formContext, commandCommentViewModel, _injectionTypes.Select(vm => vm.InjectionType).ToList(), _isDilutionSupported);
                    break;
                case CommandType.Regeneration:
                    form = new CommandRegenerationViewModel(formContext, commandCommentViewModel);
                    break;
                case CommandType.CarryOverControl:
                    form = new CommandCarryOverControlViewModel(formContext, commandCommentViewModel);
                    break;
                case CommandType.Wait:
                    form = new CommandWaitViewModel(formContext, commandCommentViewModel);
                    break;
                case CommandType.SolventCorrectionClassic:
                    form = new CommandSolventCorrectionViewModel(formContext, commandCommentViewModel);
                    break;
                case CommandType.Wash:
                    // Wash forms get a UseRunningBufferModel built from the command's
                    // VariableChanged and the shared method refresher.
                    form = new CommandWashViewModel(
                        formContext,
                        commandCommentViewModel,
                        new UseRunningBufferModel(commandModel.VariableChanged, _cycleControl));
                    break;
                case CommandType.SingleCycleKinetics:
                    form = new CommandSingleCycleKineticsViewModel(formContext, commandCommentViewModel);
                    break;
                // Dual and Aba forms receive the pre-wash flag. Analyte forms receive the dilution
                // flag.
                case CommandType.Dual:
                    form = new CommandDualInjectViewModel(formContext, commandCommentViewModel, _isPreWashSupported);
                    break;
                case CommandType.Aba:
                    form = new CommandAbaViewModel(formContext, commandCommentViewModel, _isPreWashSupported);
                    break;
                case CommandType.Poly:
                    form = new CommandPolyViewModel(formContext, new Range<int>(3,5), commandCommentViewModel);
                    break;
                case CommandType.InjectAndElute:
                    form = new CommandInjectAndEluteViewModel(formContext, commandCommentViewModel);
                    break;
                default:
                    // This is reached only after the shared objects and the tie view model have
                    // been built. An unlisted command type throws with commandModel as the
                    // parameter name.
                    throw new ArgumentException("Argument command type not recognized", nameof(commandModel));
            }

            return new MethodBuilderCommand(form, tieCommandViewModel);
        }

        private CommandCommentViewModel CreateCommandCommentViewModel(IParameterContext commandParameterFacade, ICommandCommentSelectionProvider selectionProvider)
        {
            // The comment view model binds the command's Comment parameter read from the parameter
            // context.
            return new CommandCommentViewModel(
                    commandParameterFacade.GetParameter<string>(ParameterIds.Comment),
                _lockState,
                selectionProvider);
        }

        private TieCommandViewModel CreateTieCommandViewModel(IParameterContext commandParameterFacade,
            ParameterModelsFactory parameterModelsFactory,
            ParameterViewModelsFactory parameterViewModelsFactory,
            ICommandFlowPathIndicatorViewModelsProvider flowPathCommandViewModel,
            ICommandCommentViewModel commandCommentViewModel,
            CommandParameterErrors errors,
            ICopyRemoveCallback copyRemoveCallback,
            ICommandSelectionSynchronizer commandSelectionSynchronizer,
            CommandType commandType)
        {
            // The command name is edited through the same parameter model and view-model factories
            // as the other parameters, so it passes through the same validation router and lock
            // state.
            var commandNameViewModel = parameterViewModelsFactory.CreateStringParameter(
                parameterModelsFactory.CreateStringParameter(ParameterIds.CommandName));
            var commandTypeNameParameter = commandParameterFacade.GetParameter<string>(ParameterIds.CommandTypeName);

            // For example, an unlocked Wash command is active and can be copied and removed. A
            // SolventCorrectionClassic command is never active, even when unlocked, and neither is
            // any command while the lock state is locked.
            var isActive = !_lockState.IsLocked && commandType != CommandType.SolventCorrectionClassic;

            // The final argument is the inverse of isActive, so it is true exactly when copy and
            // remove are unavailable. A new EmptyWarningStatusProvider is created for every tie
            // command.
            return new TieCommandViewModel(commandNameViewModel,
                commandTypeNameParameter,
                _lockState,
                flowPathCommandViewModel,
                commandCommentViewModel,
                errors,
                copyRemoveCallback,
                commandSelectionSynchronizer,
                new EmptyWarningStatusProvider(), !isActive)
            {
                IsRemoveAvailable = isActive,
                IsCopyAvailable = isActive
            };
        }
    }
}
