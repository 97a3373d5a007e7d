/*
 * Minimal contract for anything that can say whether its parameters have errors.
 */
namespace Solrato.Platform20.Control.CommandsPresentation.Commands
{
    public interface IParameterErrorInfo
    {
        bool HasParameterErrors { get; }
    }
}
