using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable
{
    public enum DefinePositionVariableType
    {
        Standard,
        Custom
    }

    /// <summary>
    /// Standard columns are looked up by header text, while custom columns carry the whole
    /// CustomVariable.
    /// </summary>
    public interface IPositionTableValueGenerator<TCommand>
    {
        DefinePositionTableValue GenerateForCustomVariable(CustomVariable variable, PositionTableValueGenerationParameters<TCommand> args);

        DefinePositionTableValue GenerateForStandardVariable(string header, PositionTableValueGenerationParameters<TCommand> args);
    }

    // The defaultGenerator is the generator to use for variables in the define positions table for which no standard generator has been set

    // Delegate declarations for type-specific generators.

    public delegate DefinePositionTableValue ValueGenerator<TCommand>(PositionTableValueGenerationParameters<TCommand> args);

    /// <summary>
    /// Receives the whole variable rather than a header, so one delegate covers every custom
    /// column.
    /// </summary>
    public delegate DefinePositionTableValue CustomVariableGenerator<TCommand>(CustomVariable variable, PositionTableValueGenerationParameters<TCommand> args);

    /// <summary>
    /// Fallback for standard columns with no registered generator; the header tells it which column
    /// it is filling.
    /// </summary>
    public delegate DefinePositionTableValue DefaultStandardGenerator<TCommand>(string header, PositionTableValueGenerationParameters<TCommand> args);
}
