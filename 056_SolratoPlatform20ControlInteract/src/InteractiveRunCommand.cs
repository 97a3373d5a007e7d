/*
 * Pairs the settings form of one interactive run command with its tie command, both set once at
 * construction, so callers reach the form and the tie entry through a single object.
 */
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class InteractiveRunCommand : IInteractiveRunCommand, ITieCommandAsProperty
    {
        public IInteractiveRunCommandForm CommandForm { get; }
        public ITieCommand TieCommand { get; }
        
        public InteractiveRunCommand(IInteractiveRunCommandForm commandForm, ITieCommand tieCommand)
        {
            CommandForm = commandForm;
            TieCommand = tieCommand;
        }
    }
}
