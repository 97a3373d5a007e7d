namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    using System;
    using System.Linq;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Control.Common;
    using Solrato.Platform20.Control.Configuration;

    /// <summary>
    /// Creates Series1 commands and sets their posituoning groups
    /// </summary>
    public sealed class Series1CommandFactory : ICommandFactory
    {
        public Series1CommandFactory(IPositioningGroupRetriever positioningGroupRetriever)
        {
            this.PositioningGroupRetriever = positioningGroupRetriever ?? throw new ArgumentNullException(nameof(positioningGroupRetriever));
        }

        private IPositioningGroupRetriever PositioningGroupRetriever { get; }

        /// <inheritdoc/>
        public BaseCommand CreateCommand(CommandCreationParameters parameters)
        {
            var index = parameters.Index;

            // Aba and Dual are built directly with their own constructors.
            // Every other type goes through CommandFactory.
            BaseCommand command = parameters.Type == CommandType.Aba ?
                new AbaCommand(string.Empty, index) :
                parameters.Type == CommandType.Dual ?
                    new DualCommand(string.Empty, index) :
                    CommandFactory.CreateCommand(parameters.Type, string.Empty, index);

            var method = parameters.Method;
            var step = parameters.Step;
            switch (parameters.Type)
            {
                case CommandType.Capture:
                    // The default flow path for a capture depends on the method's flow cells and
                    // on the commands already in the step's cycle template.
                    command.FlowPathValue = CommandFactory.CreateCaptureDefaultFlowPathValue(method.UseFlowCells, method.ReferenceFlowCells, step.CycleTemplate.CommandList);
                    break;
                default:
                    // A fresh array is passed, so the command does not hold the method's
                    // UseFlowCells collection.
                    command.FlowPathValue = new FlowPathValue(method.UseFlowCells.ToArray());
                    break;
            }

            // Groups are assigned only after FlowPathValue is set, as the last step before
            // returning.
            this.SetCommandPositioningGroups(command, method, step);

            return command;
        }

        /// <summary>
        /// Copies a command and sets its positioning groups.
        /// </summary>
        /// <param name="commandToCopy">command to copy.</param>
        /// <param name="method">The method to use for the reconfiguration.</param>
        /// <param name="step">The step to use for the reconfiguration.</param>
        /// <returns>The copied command.</returns>
        public BaseCommand CopyCommand(BaseCommand commandToCopy, Method method, AssayStep step)
        {
            // The clone's groups are recomputed against the target method and step, so a copy
            // placed into another method gets groups from that method's settings.
            var newCommand = commandToCopy.Clone();

            this.SetCommandPositioningGroups(newCommand, method, step);

            return newCommand;
        }

        /// <inheritdoc />
        public void SetCommandPositioningGroups(BaseCommand command, Method method, AssayStep step)
        {
            CommandFactory.SetCommandPositioningGroups(this.PositioningGroupRetriever, method, step, command);
        }
    }
}
