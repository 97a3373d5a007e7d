/*
 * Declares the contracts for producing MDL text: a per-command generator, typed by a BaseCommand
 * subclass, that covers Aprog output, parameter lists and values and the define positions table,
 * plus a main generator that returns header, cycle preamble and postamble strings.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    /// <summary>
    /// The delegate form of a parameter value producer returns object, so callers must cast the
    /// result to the type they expect.
    /// </summary>
    public delegate object ParameterValueGenerator<TCommand>(ParameterValueGenerationParameters<TCommand> args)
        where TCommand : BaseCommand;

    public interface ICommandMdlGenerator<TCommand> where TCommand : BaseCommand
    {
        void GenerateAprog(AprogGenerationParameters<TCommand> args);

        MdlParameterList GetParameterList(TCommand command);

        MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<TCommand> args);

        List<DefinePositionsTableHeader> GetPositionTableHeaders(TCommand command);

        void GenerateDefinePositionsTable(PositionTableGenerationParameters<TCommand> args,
                                          MethodMdlDefinePositionHandler positionsBuilder);
    }

    public interface IMdlMainGenerator
    {
        string MainHeader(Method method, bool isPublishedMode);

        string CyclePreamble(CycleGenerationParameters parameters);

        string CyclePostamble(CycleGenerationParameters parameters);
    }
}
