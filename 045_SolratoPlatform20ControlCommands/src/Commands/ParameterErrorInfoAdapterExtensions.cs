/*
 * Wraps any INotifyDataErrorInfo in a new ParameterErrorInfoAdapter; CommandParameterErrors uses
 * it for such sources.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Control.CommandsPresentation.Commands
{
    internal static class ParameterErrorInfoAdapterExtensions
    {
        public static IParameterErrorInfo ToParameterError(this INotifyDataErrorInfo dataError)
        {
            return new ParameterErrorInfoAdapter(dataError);
        }
    }
}
