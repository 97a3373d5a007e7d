/*
 * Five method modes; AlreadySaved comes first, so it is the default value.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Responses
{
    public enum MethodMode
    {
        AlreadySaved,
        NotYetSaved,
        Review,
        Run,
        RunProtocol,
    }
}
