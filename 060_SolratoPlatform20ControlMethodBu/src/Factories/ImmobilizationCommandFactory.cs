using System;
using System.Linq;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;

namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    /// <summary>
    /// Factory that creates immobilization commands
    /// </summary>
    /// <seealso cref="ICommandFactory"/>
    public sealed class ImmobilizationCommandFactory : ICommandFactory
    {
        /// <summary>
        /// Gets the positioning group retriever.
        /// </summary>
        private IPositioningGroupRetriever PositioningGroups
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImmobilizationCommandFactory"/> class.
        /// </summary>
        /// <param name="positioningGroups">The object that knows how to create and assign positioning groups</param>
        public ImmobilizationCommandFactory(IPositioningGroupRetriever positioningGroups)
        {
            PositioningGroups = positioningGroups ?? throw new ArgumentNullException(nameof(positioningGroups));
        }

        /// <summary>
        /// Creates a command from the specified factory parameters.
        /// </summary>
        /// <param name="parameters">The factory settings for the command.</param>
        /// <returns>The created command</returns>
        public BaseCommand CreateCommand(CommandCreationParameters parameters)
        {
            var index = parameters.Index;
            BaseImmobilizationCommand command = parameters.Template != null
                ? CreateFromTemplate(parameters.Template, index)
                : CreateNew(parameters);
            // Every non-wash command that has any flow cells takes the step's flow path, which
            // replaces the flow cell 1 default set from templates.
            if (!(command is WashImmobilizationCommand)
                && command.FlowPathValue.FlowCellsInOrder.Any())
            {
                // A cast is used here, so this line throws if a non-wash command is created for a
                // step that is not an immobilization step.
                var step = (AssayStepImmobilization)parameters.Step;
                command.FlowCellSelection = command.FlowPathSelectionToCommandFlowPath(step.FlowCellInUse);
            }

            // Groups are assigned after the flow path is settled, for both template-built and new
            // commands.
            SetCommandPositioningGroups(command, parameters.Method, parameters.Step);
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
            // Positioning groups are assigned again after the clone, so that the copy gets groups
            // for the target method and step.
            var result = commandToCopy.Clone();
            SetCommandPositioningGroups(result, method, step);
            return result;
        }

        /// <summary>
        /// Sets the command positioning groups for the given command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="method">The method that this command will be added to.</param>
        /// <param name="step">The assay step that this command will be added to.</param>
        public void SetCommandPositioningGroups(BaseCommand command, Method method, AssayStep step)
        {
            CommandFactory.SetCommandPositioningGroups(PositioningGroups, method, step, command);
        }

        /// <summary>
        /// Creates the new command.
        /// </summary>
        /// <param name="parameters">The factory settings for the created command.</param>
        /// <returns>The created command.</returns>
        /// <exception cref="System.ArgumentException">Command type is not supported by this factory.</exception>
        private static BaseImmobilizationCommand CreateNew(CommandCreationParameters parameters)
        {
            var step = parameters.Step as AssayStepImmobilization;
            // The new identifier is one more than the highest in the cycle template, or 1 when the
            // list is empty; for identifiers 2, 5 and 3 it gives 6.
            var nameIdentifier = step.CycleTemplate.CommandList.Aggregate(0, (x, y) => Math.Max(x, y.NameIdentifier))
                                 + 1;
            switch (parameters.Type)
            {
                case CommandType.Analyte:
                    return new InjectImmobilizationCommand(
                        "Injection",
                        nameIdentifier,
                        CommandTypeImmobilization.Inject,
                        step.FlowCellInUse);
                case CommandType.Wash:
                    return new WashImmobilizationCommand("Wash", nameIdentifier, CommandTypeImmobilization.Wash, step.FlowCellInUse);
                default:
                    throw new ArgumentException("Command type is not supported by this factory.");
            }
        }

        /// <summary>
        /// Creates a command from the given template with the given index.
        /// </summary>
        /// <param name="template">The template to create the command from.</param>
        /// <param name="i">The index.</param>
        /// <returns>The command, created from the given template.</returns>
        /// <exception cref="System.ArgumentException">Does not support the specified template</exception>
        private static BaseImmobilizationCommand CreateFromTemplate(object template, int i)
        {
            // Each case returns a command of one concrete type, so the order of the cases only
            // matters for templates that match more than one case.
            switch (template)
            {
                case InjectCommandTemplate inject:
                    return CommandWithTemplateCreator.CreateInjectImmobilizationCommand(inject, i);
                case LigandInjectCommandTemplate liginject:
                    return CommandWithTemplateCreator.CreateLigandInjectImmobilizationCommand(liginject, i);
                case LigandAimForCommandTemplate ligaimfor:
                    return CommandWithTemplateCreator.CreateLigandAimForImmobilizationCommand(ligaimfor, i);
                case LigandTestInjectCommandTemplate ligtestinject:
                    return CommandWithTemplateCreator.CreateLigandTestInjectCommand(ligtestinject, i);
                case WashCommandTemplate wash:
                    return CommandWithTemplateCreator.CreateWashImmobilizationCommand(wash, i);
                default:
                    throw new ArgumentException("Does not support the specified template");
            }
        }
    }
}
