/*
 * Bundles a command with the list of commands in its cycle and the AprogBuilder to write into, as
 * one input object for generation code. All three values are fixed at construction.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    public class AprogGenerationParameters<TCommand>
    {
        public AprogGenerationParameters(TCommand command, List<BaseCommand> cycle, AprogBuilder builder)
        {
            Command = command;
            Cycle = cycle;
            AprogBuilder = builder;
        }

        public TCommand Command { get; }
        public List<BaseCommand> Cycle { get; }
        public AprogBuilder AprogBuilder { get; }
    }
}
