/*
 * Wraps one method, assay step and command together with a positioning-group retriever, so callers
 * can ask for a group by row type alone. Each request builds fresh PositioningGroupParameters and
 * delegates to the retriever. ForChildCommand returns a new model for a child command that shares
 * the same method, step and retriever, so child groups resolve in the same context.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    using System;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Control.Common;

    public sealed class CommandPositioningGroupModel : IPositioningGroups
    {
        public CommandPositioningGroupModel(
            Method method,
            AssayStep step,
            BaseCommand command,
            IPositioningGroupRetriever retriever)
        {
            // All four dependencies are required, and a null throws ArgumentNullException before
            // any state is set.
            this.Method = method ?? throw new ArgumentNullException(nameof(method));
            this.Step = step ?? throw new ArgumentNullException(nameof(step));
            this.Command = command ?? throw new ArgumentNullException(nameof(command));
            this.Retriever = retriever ?? throw new ArgumentNullException(nameof(retriever));
        }

        private Method Method { get; }

        private AssayStep Step { get; }

        private BaseCommand Command { get; }

        private IPositioningGroupRetriever Retriever { get; }

        public PositioningGroup GetPositioningGroup(PositionGroupType type)
        {
            // Building the parameters throws ArgumentException when the method's
            // PositioningSettings is null.
            return this.Retriever.GetPositioningGroup(new PositioningGroupParameters(this.Method, this.Step, this.Command, type));
        }

        public IPositioningGroups ForChildCommand(int index)
        {
            // The child is looked up by position in ChildCommands. The result is independent of
            // this model, and nested children can be reached by chaining calls.
            return new CommandPositioningGroupModel(this.Method, this.Step, this.Command.ChildCommands[index], this.Retriever);
        }
    }
}
