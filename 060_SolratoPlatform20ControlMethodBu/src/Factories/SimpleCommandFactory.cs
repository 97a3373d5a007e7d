/*
 * Creates and copies commands and gives each one a general positioning group from an
 * AllDifferentPositioningGroupRetriever that the factory owns. New commands come from
 * CommandFactory by type, with an empty string and zero as the other arguments. Copies come from
 * Clone.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    public sealed class SimpleCommandFactory : ICommandFactory
    {
        private IPositioningGroupRetriever PositioningGroups { get; } = new AllDifferentPositioningGroupRetriever();

        public BaseCommand CreateCommand(CommandCreationParameters parameters)
        {
            var createCommand = CommandFactory.CreateCommand(parameters.Type, "", 0);
            SetCommandPositioningGroups(createCommand, parameters.Method, parameters.Step);
            return createCommand;
        }


        public BaseCommand CopyCommand(BaseCommand commandToCopy, Method method, AssayStep step)
        {
            BaseCommand clone = commandToCopy.Clone();
            // The group is assigned after cloning, so the copy gets its group from the retriever
            // for the target method and step, replacing whatever group the clone carried.
            SetCommandPositioningGroups(clone, method, step);
            return clone;
        }

        public void SetCommandPositioningGroups(BaseCommand command, Method method, AssayStep step)
        {
            SetCommandPositioningGroup(command, method, step);
        }

        private void SetCommandPositioningGroup(BaseCommand command, Method method, AssayStep step)
        {
            command.PositioningGroup = PositioningGroups.GetPositioningGroup(new PositioningGroupParameters(method, step, command, PositionGroupType.General));
        }
    }
}
