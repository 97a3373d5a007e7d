/*
 * Sets up a carry-over control command's editor with two integer settings, flow rate and contact
 * time, plus the comment view model supplied by the caller. Neither setting has a variable flag
 * here, unlike the other command view models in this folder.
 */
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
    public sealed class CommandCarryOverControlViewModel : CommandContextViewModel
    {
        public IntegerParameterViewModel FlowRate { get; }
        public IntegerParameterViewModel ContactTime { get; }

        public ICommandCommentViewModel Comment { get; }

        public CommandCarryOverControlViewModel(CommandFormContext context, ICommandCommentViewModel commandCommentViewModel)
            : base(context)
        {
            Comment = commandCommentViewModel;
            // Both settings come from this factory, so their parameter ids resolve against the
            // given context.
            var factory = context.ViewModelFactory;

            // No unit argument is passed, unlike the "µl/min" and "s" flow rate and contact time
            // settings elsewhere.
            FlowRate = factory.CreateInteger(ParameterIds.FlowRate);
            ContactTime = factory.CreateInteger(ParameterIds.ContactTime);
        }
    }
}
