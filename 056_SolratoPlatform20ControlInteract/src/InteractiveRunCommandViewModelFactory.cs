/*
 * Builds the view model and tie command pair for one interactive run command. For each command a
 * comment view model is made first (a null-object one for eject tray), then the view model chosen
 * by command type, then the tie command. The tie command is then handed back to the comment
 * selection provider so the comment section can reach it. The injection type list for analyte
 * commands is wrapped once in the constructor and shared by every analyte view model this factory
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.CommandViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    internal sealed class InteractiveRunCommandViewModelFactory
    {
        private readonly InteractiveRunModel _interactiveRunModel;
        private readonly TieCommandFactory _tieCommandFactory;
        private readonly IReadOnlyCollection<InjectionTypeViewModel> _availableInjectionTypesAnalyteCommandViewModels;

        public InteractiveRunCommandViewModelFactory(InteractiveRunModel interactiveRunModel,
			TieCommandFactory tieCommandFactory, IEnumerable<InjectionType> availableInjectionTypesAnalyteCommand)
        {
            _interactiveRunModel = interactiveRunModel;
            _tieCommandFactory = tieCommandFactory;
			// ToList materializes the wrappers once, so every analyte view model shares the same
			// InjectionTypeViewModel instances instead of rebuilding them on each enumeration.
			_availableInjectionTypesAnalyteCommandViewModels = availableInjectionTypesAnalyteCommand
                .Select(injectionType => new InjectionTypeViewModel(injectionType)).ToList();
		}

        public IInteractiveRunCommand CreateInteractiveRunCommand(CommandType commandType, InteractiveRunCommandModel interactiveRunCommandModel, FlowPathProvider flowPathProvider, IInteractiveRunCommandViewModelCallback interactiveRunCommandViewModelCallback, IFlowPathCommandViewModelCallback flowPathCommandViewModelCallback, bool isReadOnly)
        {
            var parameterModelsFactory = interactiveRunCommandModel.CommandParameterModels;
            // The comment string parameter comes from this command's own parameter models, so the
            // comment editor writes into this command.
            StringParameterModel commentParameterModel = parameterModelsFactory.CreateStringParameter(ParameterIds.Comment);
            // The selection provider is created before the tie command exists and receives it at
            // the end; the comment view model needs the provider while the tie command needs the
            // comment view model.
            var commandCommentSelectionProvider = new CommandCommentSelectionProvider();
            ICommandCommentViewModel commandCommentViewModel;
            // Eject tray has no command form, so it gets a null-object comment section instead of
            // an editable one.
            if (commandType == CommandType.EjectTray)
            {
                ICommandCommentViewModel nullCommentSection = new NullCommandCommentViewModel();
                commandCommentViewModel = nullCommentSection;
            }
            else
            {
                commandCommentViewModel = CreateCommandCommentViewModel(commentParameterModel.Parameter, commandCommentSelectionProvider);
            }

            var viewModel = CreateViewModel(commandType, interactiveRunCommandModel, _interactiveRunModel, interactiveRunCommandViewModelCallback, flowPathCommandViewModelCallback, flowPathProvider, commandCommentViewModel, isReadOnly);
            // The view model doubles as the warning status provider, and its FlowPathViewModel is
            // null for command types built without a flow path.
            var tieCommand = _tieCommandFactory.CreateTieCommand(interactiveRunCommandModel, viewModel.FlowPathViewModel, viewModel as IWarningStatusProvider, commandCommentViewModel, isReadOnly);
            commandCommentSelectionProvider.AssignTieCommand(tieCommand);
            var interactiveRunCommand = new InteractiveRunCommand(viewModel, tieCommand);
            return interactiveRunCommand;
        }

        private IInteractiveRunCommandForm CreateViewModel(CommandType commandType, InteractiveRunCommandModel interactiveRunCommandModel,
            InteractiveRunModel interactiveRunModel, IInteractiveRunCommandViewModelCallback interactiveRunCommandViewModelCallback,
            IFlowPathCommandViewModelCallback flowPathCommandViewModelCallback,
            FlowPathProvider flowPathProvider, ICommandCommentViewModel commandCommentViewModel, bool isReadOnly) {

            InteractiveRunCommandViewModel viewModel;
            // Analyte and General share one view model, as do Capture and Enhancement; Wash and
            // EjectTray get no flow path provider, and only Analyte and General get the injection
            // type list.
            switch (commandType) {
                case CommandType.Analyte:
                case CommandType.General:
                    viewModel = new AnalyteCommandViewModel(
                        interactiveRunCommandModel, interactiveRunModel,
                        interactiveRunCommandViewModelCallback, flowPathCommandViewModelCallback,
                        flowPathProvider, _availableInjectionTypesAnalyteCommandViewModels, commandCommentViewModel, isReadOnly);
                    break;
                case CommandType.Regeneration:
                    viewModel = new RegenerationCommandViewModel(
                        interactiveRunCommandModel, interactiveRunModel,
                        interactiveRunCommandViewModelCallback, flowPathCommandViewModelCallback,
                        flowPathProvider, commandCommentViewModel, isReadOnly);
                    break;
                case CommandType.Capture:
                case CommandType.Enhancement:
                    viewModel = new CaptureCommandViewModel(
                        interactiveRunCommandModel, interactiveRunModel,
                        interactiveRunCommandViewModelCallback, flowPathCommandViewModelCallback,
                        flowPathProvider, commandCommentViewModel, isReadOnly);
                    break;
                case CommandType.Wash:
                    viewModel = new WashCommandViewModel(
                        interactiveRunCommandModel, interactiveRunModel,
                        interactiveRunCommandViewModelCallback, commandCommentViewModel, isReadOnly);
                    break;
                case CommandType.EjectTray:
                    viewModel = new EjectTrayCommandViewModel(interactiveRunCommandModel,
                        interactiveRunCommandViewModelCallback, commandCommentViewModel, isReadOnly);
                    break;
                default:
                    // Any other command type fails here, before a tie command or
                    // InteractiveRunCommand is created.
                    throw new ArgumentException("Command type not yet supported", nameof(commandType));
            }

            // The constructor leaves the ready button disabled, so one validation pass here sets
            // it from the initial parameters before the view model is used.
            viewModel.Revalidate();
            return viewModel;
        }

        private ICommandCommentViewModel CreateCommandCommentViewModel(IParameter<string> commentParameter, ICommandCommentSelectionProvider selectionProvider)
        {
	        var commandCommentViewModel = new CommandCommentViewModel(commentParameter, LockState.UnlockedUnlockable, selectionProvider);

	        return commandCommentViewModel;
		}
    }
}
