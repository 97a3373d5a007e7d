using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    /// <summary>
    /// Factory that creates InteractiveRun commands
    /// </summary>
    /// <seealso cref="ICommandFactory"/>
    public class InteractiveRunCommandFactory : ICommandFactory
    {
        private readonly ICommandFactory _baseCommandFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveRunCommandFactory"/> class.
        /// </summary>
        /// <param name="baseCommandFactory">The base command factory.</param>
        public InteractiveRunCommandFactory(ICommandFactory baseCommandFactory)
        {
            _baseCommandFactory = baseCommandFactory;
        }

        /// <summary>
        /// Creates a command from the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters for the command.</param>
        /// <returns>The created command.</returns>
        public BaseCommand CreateCommand(CommandCreationParameters parameters)
        {
            // The base factory builds the command in full, including positioning groups, before
            // the sample settings below are applied.
            var command = _baseCommandFactory.CreateCommand(parameters);

            // Every interactive run command draws "Sample" and takes solution, concentration,
            // molecular weight and dilution as variables, whatever the base factory set.
            command.SolutionName = "Sample";
            command.IsSolutionVariable = true;
            command.IsConcentrationVariable = true;
            command.IsMolecularWeightVariable = true;
            command.IsDilutionVariable = true;

            // Only analysis commands lose their dissociation time.
            if (command.CommandType == CommandType.Analyte)
            {
                command.DissociationTime = 0;
            }

            return command;
        }

        /// <summary>
        /// Copies the given command.
        /// </summary>
        /// <param name="commandToCopy">The command to copy.</param>
        /// <param name="method">The method that this command will be copied to.</param>
        /// <param name="step">The assay step that this command will be added to.</param>
        /// <returns>The copied command.</returns>
        public BaseCommand CopyCommand(BaseCommand commandToCopy, Method method, AssayStep step)
        {
            // Copies are not adjusted for the sample; they keep whatever the source command holds.
            return _baseCommandFactory.CopyCommand(commandToCopy, method, step);
        }

        /// <summary>
        /// Sets the command positioning groups for the given command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="method">The method that this command will be added to.</param>
        /// <param name="step">The assay step that this command will be added to.</param>
        public void SetCommandPositioningGroups(BaseCommand command, Method method, AssayStep step)
        {
            _baseCommandFactory.SetCommandPositioningGroups(command, method, step);
        }
    }
}
