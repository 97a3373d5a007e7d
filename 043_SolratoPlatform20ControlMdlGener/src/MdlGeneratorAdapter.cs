/*
 * Wraps a generator for one command type T so it can be used wherever a generator for BaseCommand
 * is expected. Each call converts its arguments to T, either through the parameter objects'
 * Repackage methods or by casting the command directly, and forwards them to the wrapped
 * generator. The direct casts throw InvalidCastException for a command that is not a T.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration
{
    public sealed class MdlGeneratorAdapter<T> : ICommandMdlGenerator<BaseCommand> where T : BaseCommand
    {
        public MdlGeneratorAdapter(ICommandMdlGenerator<T> generator)
        {
            // A null generator is rejected here, so the forwarding methods need no checks of their
            // own.
            Generator = generator ?? throw new ArgumentNullException(nameof(generator));
        }

        private ICommandMdlGenerator<T> Generator { get; }

        public void GenerateAprog(AprogGenerationParameters<BaseCommand> args)
        {
            Generator.GenerateAprog(args.RepackageAsCommandType<T>());
        }

        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<BaseCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
            Generator.GenerateDefinePositionsTable(args.RepackageWithCommandType<T>(), positionsBuilder);
        }

        public MdlParameterList GetParameterList(BaseCommand command)
        {
            return Generator.GetParameterList((T)command);
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<BaseCommand> args)
        {
            return Generator.GetParameterValues(args.RepackageWithCommandType<T>());
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(BaseCommand command)
        {
            return Generator.GetPositionTableHeaders((T)command);
        }
    }
}
