/*
 * Delegate that yields one untyped parameter value from a command's generation arguments.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
	public delegate object ParameterValueGenerator<TCommand>(ParameterValueGenerationParameters<TCommand> args);
}
