/*
 * Reports no warnings: HasWarnings returns false on every read.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
  public class EmptyWarningStatusProvider : IWarningStatusProvider
  {
    public bool HasWarnings
    {
      get
      {
        return false;
      }
    }
  }
}
