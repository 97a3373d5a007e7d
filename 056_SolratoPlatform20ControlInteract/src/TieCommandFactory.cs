/*
 * Assembles the tie command view model for one interactive run command. It reads the command's
 * name parameter and its read-only type name parameter from the command's parameters, and wraps
 * the name in a string parameter model and view model. It then passes these to
 * TieCommandViewModel, together with the given providers, the comment view model, error info built
 * from the same command model and the two callbacks this factory holds.
 */
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.Commands;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class TieCommandFactory
    {
        private readonly ICopyRemoveCallback _copyRemoveCallback;
        private readonly ICommandSelectionSynchronizer _commandSelectionSynchronizer;

        public TieCommandFactory(ICopyRemoveCallback copyRemoveCallback, ICommandSelectionSynchronizer commandSelectionSynchronizer)
        {
            _copyRemoveCallback = copyRemoveCallback;
            _commandSelectionSynchronizer = commandSelectionSynchronizer;
        }

        /// <summary>
        /// isReadOnly is passed straight to the view model; nothing else in this method depends on
        /// it.
        /// </summary>
        public ITieCommand CreateTieCommand(InteractiveRunCommandModel interactiveRunCommandModel,
            ICommandFlowPathIndicatorViewModelsProvider commandFlowPathIndicatorViewModelsProvider,
            IWarningStatusProvider warningStatusProvider,
            ICommandCommentViewModel commandCommentViewModel,
            bool isReadOnly)
        {
            // A new lock state is made on each call and handed to both the name view model and the
            // tie view model, so those two share it while separate tie commands do not.
            var lockState = new LockState();
            var commandParameters = interactiveRunCommandModel.CommandParameters;
            var nameParameter = commandParameters.GetParameter<string>(ParameterIds.CommandName);
            var nameParameterModel = new StringParameterModel(nameParameter, 50);
            var nameParameterViewModel = new StringParameterViewModel(nameParameterModel, lockState, "NameLabel");
            // The type name is fetched read-only, unlike the name parameter above, which the name
            // view model edits.
            var commandTypeNameParameter = commandParameters.GetReadOnlyParameter<string>(ParameterIds.CommandTypeName);

            var result = new TieCommandViewModel(
                nameParameterViewModel,
                commandTypeNameParameter,
                lockState,
                commandFlowPathIndicatorViewModelsProvider,
                commandCommentViewModel,
                new InteractiveRunParameterErrorInfo(interactiveRunCommandModel),
                _copyRemoveCallback,
                _commandSelectionSynchronizer,
                warningStatusProvider,
                isReadOnly
            );
            return result;
        }
    }
}
