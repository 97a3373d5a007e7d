/*
 * Result choices produced by the close software view model.
 */
namespace Solrato.Platform20.Control.ViewModels
{
    public enum CloseSoftwareViewModelResultType
    {
        Cancel, 
        Close,
        StandbyAndClose
    }
}
