/*
 * Pairs a command's form with its tie view entry. Disposing it disposes the form at most once and
 * leaves the tie command untouched.
 */
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport {
  public sealed class MethodBuilderCommand : IMethodBuilderCommand
  {
    private bool _isDisposed;

    public ICommandForm CommandForm { get; }
    public ITieCommand TieCommand { get; }
    public MethodBuilderCommand(ICommandForm commandForm, ITieCommand tieCommand)
    {
      CommandForm = commandForm;
      TieCommand = tieCommand;
    }

    public void Dispose()
    {
      if (_isDisposed)
      {
        return;
      }

      CommandForm.Dispose();
      _isDisposed = true;
    }
  }
}
