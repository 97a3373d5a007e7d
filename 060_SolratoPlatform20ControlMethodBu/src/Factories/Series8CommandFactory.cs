/*
 * Creates commands and reapplies their positioning groups by delegating to CommandFactory with the
 * injected retriever. CopyCommand clones first and then regroups the clone for the target method
 * and step. Creation and copying therefore both end with groups resolved through the same
 * retriever.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Control.Configuration;

    /// <summary>
    /// Creates Series8 commands and sets their posituoning groups
    /// </summary>
    public sealed class Series8CommandFactory : ICommandFactory
    {
        private readonly IPositioningGroupRetriever _positioningGroupRetriever;

        public Series8CommandFactory(IPositioningGroupRetriever methodBuilderConfiguration)
        {
            this._positioningGroupRetriever = methodBuilderConfiguration;
        }

        /// <inheritdoc />
        public BaseCommand CreateCommand(CommandCreationParameters parameters)
        {
            // New commands get an empty name and index 0. The step's cycle-template command list
            // is passed along with the step.
            return CommandFactory.CreateCommand(this._positioningGroupRetriever, parameters.Method, parameters.Type, string.Empty, 0, parameters.Step, parameters.Step.CycleTemplate.CommandList);
        }

        /// <inheritdoc/>
        public BaseCommand CopyCommand(BaseCommand commandToCopy, Method method, AssayStep step)
        {
            // Cloning first leaves the source command's groups untouched. The clone's groups are
            // then recomputed for the given method and step, which may differ from the source's.
            var newCommand = commandToCopy.Clone();

            this.SetCommandPositioningGroups(newCommand, method, step);

            return newCommand;
        }

        /// <inheritdoc />
        public void SetCommandPositioningGroups(BaseCommand command, Method method, AssayStep step)
        {
            CommandFactory.SetCommandPositioningGroups(this._positioningGroupRetriever, method, step, command);
        }
    }
}
