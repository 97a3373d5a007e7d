/*
 * An InternalMethodRunException subtype that only passes its message to the base.
 */
namespace Solrato.Platform20.Control.MethodRun.InternalExceptions
{
    internal class IniFileSyntaxException : InternalMethodRunException
    {
        public IniFileSyntaxException(string message) : base(message)
        {
        }
    }
}
