/*
 * Holds an enhancement editor built from the same context and comment as this capture command, and
 * exposes the context's custom variable support beside it. Disposal releases both.
 */
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
    public sealed class CommandCaptureViewModel : CommandContextViewModel
    {
        public CommandCaptureViewModel(CommandFormContext context, CommandCommentViewModel comment)
            : base(context)
        {
            Settings = new CommandEnhancementViewModel(context, comment);
            CustomVariables = context.CustomVariables;
        }

        public CommandEnhancementViewModel Settings { get; }
        public CommandCustomVariableSupportViewModel CustomVariables { get; }

        /// <summary>
        /// CustomVariables is the context's own instance, so disposing it here disposes the object
        /// the context also holds.
        /// </summary>
        protected override void Dispose(bool dispose)
        {
            Settings.Dispose();
            CustomVariables.Dispose();
        }
    }
}
