using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.Immobilization.Models
{
    /// <summary>
    /// Builds immobilization steps from the chemistry's assay step templates.
    /// </summary>
    internal static class AssayStepFactory
    {
        /// <summary>
        /// Creates a step of the given type on the given flow path with one command per command
        /// template, in template order.
        /// </summary>
        public static AssayStepImmobilization CreateAssayStep(AssayStepTemplate assayStepTemplate,
            List<ChannelSelection> channelSelections, FlowPathValue flowPathValue, ImmobilizationMethod method,
            ImmobilizationStepType stepType, ICommandFactory commandFactory, bool is8NeedleFamily)
        {
            var assayStep = new AssayStepImmobilization(channelSelections, AssayStepType.Immobilization,
                IdHandler.GenerateNameIdentifier(method.AssaySteps, AssayStepType.Immobilization),
                assayStepTemplate.Name, method.AnalysisTemperature)
            {
                FlowPathValue = flowPathValue,
                ImmobilizationStepType = stepType
            };

            var index = 0;
            foreach (var commandTemplate in assayStepTemplate.CommandTemplates)
            {
                var command = commandFactory.CreateCommand(
                    new CommandCreationParameters(method, assayStep, CommandType.Default, index++, commandTemplate));
                // Wash commands keep their own flow path; the others run on the step's flow path.
                if (!(command is WashImmobilizationCommand))
                {
                    command.FlowPathValue = new FlowPathValue(flowPathValue.FlowCellsInOrder);
                }

                assayStep.CycleTemplate.CommandList.Add(command);
            }

            return assayStep;
        }

        /// <summary>
        /// Assigns the positioning groups of every command of the step again.
        /// </summary>
        public static void RestoreAllGroups(Method method, ICommandFactory commandFactory, AssayStep assayStep)
        {
            foreach (var command in assayStep.CycleTemplate.CommandList)
            {
                commandFactory.SetCommandPositioningGroups(command, method, assayStep);
            }
        }
    }
}
