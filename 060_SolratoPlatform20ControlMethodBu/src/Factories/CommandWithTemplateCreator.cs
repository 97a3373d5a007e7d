/*
 * Builds immobilization commands from template objects. Each creator constructs a command from the
 * template's name and the caller's name identifier, then copies the solution, comment, timing and
 * flow values onto it. Mix fraction and mix solution are copied only when IsMix ends up true. The
 * two inject creators construct the command themselves and hand it to
 * UpdateInjectImmobilizationCommand, which validates the template, fills in the shared fields and
 * works out the immobilization type again from the template's runtime class. The ligand test
 * inject creator also configures the first child command when that child is a surface-wash
 * command.
 */
using System;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;

namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    /// <summary>
    /// Class that has a method to create a command from a given template
    /// </summary>
    public static class CommandWithTemplateCreator
    {
        /// <summary>
        /// Creates the wash immobilization command.
        /// </summary>
        /// <param name="commandTemplate">The command template.</param>
        /// <param name="nameIdentifier">The command name identifier.</param>
        /// <returns>A command build using the given configuration</returns>
        public static WashImmobilizationCommand CreateWashImmobilizationCommand(
            WashCommandTemplate commandTemplate,
            int nameIdentifier)
        {
            if (commandTemplate == null)
            {
                throw new ArgumentNullException(nameof(commandTemplate));
            }

            // The wash command is given FlowPathSelection.FlowCell1 but an empty FlowPathValue, so
            // it lists no flow cells. ImmobilizationCommandFactory.CreateCommand skips wash
            // commands when it applies the step's flow cell selection.
            return new WashImmobilizationCommand(commandTemplate.Name, nameIdentifier, CommandTypeImmobilization.Wash, FlowPathSelection.FlowCell1)
            {
                FlowPathValue = new FlowPathValue(Array.Empty<int>()),
                SolutionName = commandTemplate.Solution,
                Comment = commandTemplate.Comment,
            };
        }

        /// <summary>
        /// Creates the ligand aim for immobilization command.
        /// </summary>
        /// <param name="commandTemplate">The command template.</param>
        /// <param name="nameIdentifier">The command name identifier.</param>
        /// <returns>A command build using the given configuration</returns>
        public static LigandAimForImmobilizationCommand CreateLigandAimForImmobilizationCommand(
            LigandAimForCommandTemplate commandTemplate,
            int nameIdentifier)
        {
            if (commandTemplate == null)
            {
                throw new ArgumentNullException(nameof(commandTemplate));
            }

            // Whatever the template says, DissociationTime is forced to 0 and IsSolutionVariable
            // to true. The flow path value holds only flow cell 1.
            var command = new LigandAimForImmobilizationCommand(nameIdentifier, commandTemplate.Name)
                {
                       SolutionName = commandTemplate.Solution,
                       Comment = commandTemplate.Comment,
                       ContactTime = commandTemplate.ContactTime,
                       FlowRate = commandTemplate.FlowRate,
                       TargetLevel = commandTemplate.TargetLevel,
                       SupportsAlternativePath = commandTemplate.SupportsAlternativePath,
                       FlowPathValue = new FlowPathValue(new[] { 1 }),
                       DissociationTime = 0,
                       IsSolutionVariable = true,
                       IsMix = commandTemplate.IsMix,
                   };
            // The check reads IsMix after the initializer has copied it from the template. When it
            // is false, MixFraction and MixSolution keep whatever values the constructor gave
            // them. MixPercent is assigned to MixFraction as is.
            if (command.IsMix)
            {
                command.MixFraction = commandTemplate.MixPercent;
                command.MixSolution = commandTemplate.MixSolution;
            }

            return command;
        }

        /// <summary>
        /// Creates the ligand test inject command.
        /// </summary>
        /// <param name="commandTemplate">The command template.</param>
        /// <param name="nameIdentifier">The command name identifier.</param>
        /// <returns>A command build using the given configuration</returns>
        public static LigandTestInjectCommand CreateLigandTestInjectCommand(
            LigandTestInjectCommandTemplate commandTemplate,
            int nameIdentifier)
        {
            if (commandTemplate == null)
            {
                throw new ArgumentNullException(nameof(commandTemplate));
            }

            var command = new LigandTestInjectCommand(commandTemplate.Name, nameIdentifier)
                {
                    Comment = commandTemplate.Comment,
                    ContactTime = commandTemplate.ContactTime,
                    FlowRate = commandTemplate.FlowRate,
                    SupportsAlternativePath = commandTemplate.SupportsAlternativePath,
                    FlowPathValue = new FlowPathValue(new[] { 1 }),
                    IsMix = commandTemplate.IsMix,
                    IsSolutionVariable = true
                };
            if (command.IsMix)
            {
                command.MixFraction = commandTemplate.MixPercent;
                command.MixSolution = commandTemplate.MixSolution;
            }

            // The parent's UseSurfaceWash is set before the child is inspected, and the child is
            // then given the same value. Reading ChildCommands[0] requires the command to hold at
            // least one child.
            command.UseSurfaceWash = commandTemplate.UseSurfaceWash;
            // The child is configured only when the first child is a
            // LigandTestInjectSurfaceWashCommand; any other child is left untouched. Its name,
            // solution, contact time, flow rate and baseline report point come from ChildTemplate,
            // so ChildTemplate must be non-null whenever this match succeeds.
            if (command.ChildCommands[0] is LigandTestInjectSurfaceWashCommand surfaceWashCommand)
            {
                surfaceWashCommand.Name = commandTemplate.ChildTemplate.Name;
                surfaceWashCommand.UseSurfaceWash = commandTemplate.UseSurfaceWash;
                surfaceWashCommand.SolutionName = commandTemplate.ChildTemplate.Solution;
                surfaceWashCommand.ContactTime = commandTemplate.ChildTemplate.ContactTime;
                surfaceWashCommand.FlowRate = commandTemplate.ChildTemplate.FlowRate;
                surfaceWashCommand.BaselineReportPoint = commandTemplate.ChildTemplate.BaselineReportPoint;
            }

            return command;
        }

        /// <summary>
        /// Creates the inject immobilization command.
        /// </summary>
        /// <param name="commandTemplate">The command template.</param>
        /// <param name="nameIdentifier">The command name identifier.</param>
        /// <returns>A command build using the given configuration</returns>
        public static InjectImmobilizationCommand CreateInjectImmobilizationCommand(
            InjectCommandTemplate commandTemplate,
            int nameIdentifier)
        {
            // The command is constructed with type Inject and flow cell 1. All remaining fields,
            // including the null check on the template, are handled by
            // UpdateInjectImmobilizationCommand.
            var command = new InjectImmobilizationCommand(
                commandTemplate.Name,
                nameIdentifier,
                CommandTypeImmobilization.Inject,
                FlowPathSelection.FlowCell1) { FlowPathValue = new FlowPathValue(new[] { 1 }) };
            UpdateInjectImmobilizationCommand(command, commandTemplate);
            return command;
        }

        /// <summary>
        /// Creates the ligand inject immobilization command.
        /// </summary>
        /// <param name="commandTemplate">The command template.</param>
        /// <param name="nameIdentifier">The command name identifier.</param>
        /// <returns>A command build using the given configuration</returns>
        public static InjectImmobilizationCommand CreateLigandInjectImmobilizationCommand(
            LigandInjectCommandTemplate commandTemplate,
            int nameIdentifier)
        {
            // The command is the same class as a plain inject but is constructed with type
            // LigandInject. The helper confirms that type from the template class and marks the
            // solution as variable.
            var command =
                new InjectImmobilizationCommand(
                    commandTemplate.Name,
                    nameIdentifier,
                    CommandTypeImmobilization.LigandInject,
                    FlowPathSelection.FlowCell1) { FlowPathValue = new FlowPathValue(new[] { 1 }) };
            UpdateInjectImmobilizationCommand(command, commandTemplate);
            return command;
        }

        /// <summary>
        /// Copies the fields that inject and ligand inject templates share, through their common
        /// BaseInjectCommandTemplate. It overwrites whatever the initializer set.
        /// </summary>
        private static void UpdateInjectImmobilizationCommand(
            InjectImmobilizationCommand command,
            BaseInjectCommandTemplate commandTemplate)
        {
            if (commandTemplate == null)
            {
                throw new ArgumentNullException(nameof(commandTemplate));
            }

            command.SolutionName = commandTemplate.Solution;
            command.Comment = commandTemplate.Comment;
            command.ContactTime = commandTemplate.ContactTime;
            command.FlowRate = commandTemplate.FlowRate;
            command.BaselineReportPoint = commandTemplate.BaselineReportPoint;
            // The flow path value is assigned again here, so every inject command this helper
            // finishes holds a flow path value with flow cell 1 alone.
            command.FlowPathValue = new FlowPathValue(new[] { 1 });
            command.SupportsAlternativePath = commandTemplate.SupportsAlternativePath;
            command.IsMix = commandTemplate.IsMix;
            if (command.IsMix)
            {
                command.MixFraction = commandTemplate.MixPercent;
                command.MixSolution = commandTemplate.MixSolution;
            }

            // The type comes from the template's runtime class and replaces the value passed to
            // the constructor. For example, a LigandInjectCommandTemplate yields LigandInject,
            // while an InjectCommandTemplate yields Inject.
            command.CommandImmobilizationType = commandTemplate is LigandInjectCommandTemplate
                                      ? CommandTypeImmobilization.LigandInject
                                      : CommandTypeImmobilization.Inject;
            // Only ligand injects force IsSolutionVariable to true; a plain inject keeps its
            // existing value.
            if (command.CommandImmobilizationType == CommandTypeImmobilization.LigandInject)
            {
                command.IsSolutionVariable = true;
            }
        }
    }
}
