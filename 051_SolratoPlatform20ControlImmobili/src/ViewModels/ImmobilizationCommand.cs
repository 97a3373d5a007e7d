using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// Pairs the form holding the user's cycle command input with the tie command that wraps it,
    /// exposing both as read-only properties.
    /// </summary>
    public class ImmobilizationCommand : IImmobilizationCommand, ITieCommandAsProperty
    {
		
		public IImmobilizationCommandForm CommandForm { get; }
        

        public ITieCommand TieCommand { get; }

        /// <summary>Creates an ImmobilizationCommand instance.</summary>
        /// <param name="commandForm">The cycle command containing the info added by the user.</param>
        /// <param name="tieCommand">The tie command wrapping the command in MB.</param>
        public ImmobilizationCommand(IImmobilizationCommandForm commandForm, ITieCommand tieCommand)
        {
			CommandForm = commandForm;
            TieCommand = tieCommand;
        }
    }
}
