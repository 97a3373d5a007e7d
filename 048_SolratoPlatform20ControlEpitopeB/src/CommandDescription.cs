/*
 * Pattern that Ordered matches recursively against commands: the type must match, a null
 * IsSolutionVariable accepts any value, and ChildCommands must match in count and order.
 */
namespace Solrato.Platform20.Control.EpitopeBinning
{
    using Solrato.Platform20.Common.MethodBuilderModel.Models;

    public class CommandDescription
    {
        public CommandDescription(CommandType type, bool? isSolutionVariable = null, params CommandDescription[] childCommands)
        {
            this.CommandType = type;
            this.IsSolutionVariable = isSolutionVariable;
            this.ChildCommands = childCommands;
        }

        public CommandType CommandType { get; }

        public bool? IsSolutionVariable { get; }

        public CommandDescription[] ChildCommands { get; }
    }
}
