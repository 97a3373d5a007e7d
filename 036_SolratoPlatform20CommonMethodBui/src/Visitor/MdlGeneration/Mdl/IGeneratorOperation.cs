namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Mdl
{
	/// <summary>
	/// This interface represents an execution of the mdl generator with certain static data.
	/// This does for now not include the command so the command is available via a generic function argument.
	/// </summary>
	public interface IGeneratorOperation<in TData, out TResult>
	{
		/// <summary>
		/// The generic method lets one operation instance work across every command type while
		/// keeping the generator and command types aligned.
		/// </summary>
		TResult Run<TCommand>(ICommandMdlGenerator<TCommand> generator, TCommand command, TData data);

	}
}
