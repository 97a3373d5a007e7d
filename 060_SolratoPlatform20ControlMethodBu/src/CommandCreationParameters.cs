/*
 * Immutable set of inputs for creating a command through the command factory: method, step,
 * command type, an index and an optional template. Method and step must not be null; index and
 * template are not checked.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MethodBuilderModel
{

    public class CommandCreationParameters
    {
        public CommandCreationParameters(Method method, AssayStep step, CommandType type, int index, object? template)
        {
            Method = method ?? throw new System.ArgumentNullException(nameof(method));
            Step = step ?? throw new System.ArgumentNullException(nameof(step));
            Type = type;
            Index = index;
            Template = template;
        }

        public Method Method { get; }

        public AssayStep Step { get; }
        public CommandType Type { get; }

        public int Index { get; }

        public object? Template { get; }
    }
}
