/*
 * Bundles what a command generator needs to write aprog rows: the typed command, its cycle, the
 * shared AprogBuilder, the concentration units and optional interactive-run data.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    public class AprogGenerationParameters<TCommand> where TCommand : BaseCommand
    {
        public AprogGenerationParameters(
            TCommand command,
            List<BaseCommand> cycle,
            AprogBuilder builder,
            List<string> concentrationUnits,
            AprogGenerationInteractiveRunParameters interactiveRunParameters = null)
        {
            Command = command;
            Cycle = cycle;
            AprogBuilder = builder;
            ConcentrationUnits = concentrationUnits;
            InteractiveRunParameters = interactiveRunParameters;
        }

        public TCommand Command { get; }
        public List<BaseCommand> Cycle { get; }
        public AprogBuilder AprogBuilder { get; }
        public List<string> ConcentrationUnits { get; }
        public AprogGenerationInteractiveRunParameters InteractiveRunParameters { get; }

        /// <summary>
        /// Re-types the same values for another command type. The cast through BaseCommand lets the
        /// generic conversion compile, and it throws InvalidCastException at run time if Command is
        /// not a T. The builder and lists are passed on as the same references, so output written
        /// through the copy goes to the same builder.
        /// </summary>
        public AprogGenerationParameters<T> RepackageAsCommandType<T>() where T : BaseCommand
        {
            return new AprogGenerationParameters<T>((T)(BaseCommand)Command, Cycle, AprogBuilder, ConcentrationUnits, InteractiveRunParameters);
        }
    }
}
