using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// Used for parsing errors when the command shouldn't actually exist
	/// (for example --ERROR--).
	/// </summary>
	/// <remarks>Not a sensorgram curve command.</remarks>
	internal class PrerunErrorCommand : CommandDefinition
	{
		private string _errorMessage;

		/// <summary>
		/// constructor to create syntax
		/// </summary>
		/// <param name="commandName">Name of the command</param>
		/// <param name="errorMessage">Error message reported when the command is parsed</param>
		internal PrerunErrorCommand( string commandName, string errorMessage )
			: base( commandName )
		{
			_errorMessage = errorMessage;
		}

		/// <summary>
		/// Parses the command; always fails with the stored error message.
		/// </summary>
		/// <param name="parser">Reference to the StringParser to use for parsing</param>
		/// <param name="context">PrerunContext to use for prerunning this command</param>
		/// <param name="command">Resulting InstrumentCommand</param>
		/// <param name="errorMessage">MdlErrorMessage giving the parsing error</param>
		/// <returns>true iff successful</returns>
		internal override bool TryParseAndCreateCommand( StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage )
		{
			// Goes through the base path, which calls the overridden fill, so this always fails
			// with the stored message.
			return base.TryParseAndCreateCommand( parser, context, out command, ref errorMessage );
		}

		/// <summary>
		/// Reports the stored error message.
		/// </summary>
		/// <param name="parser">Reference to the StringParser to use for parsing</param>
		/// <param name="context">PrerunContext to use for prerunning this command</param>
		/// <param name="command">InstrumentCommand to fill</param>
		/// <param name="errorMessage">MdlErrorMessage giving the parsing error</param>
		/// <returns>Always false</returns>
		internal override bool TryParseAndFillCommandParam( StringParser parser, PrerunContext context, InstrumentCommand command, ref MdlErrorMessage errorMessage )
		{
			// The error position comes from the parser's current state.
			errorMessage = new MdlErrorMessage( parser, _errorMessage );
			return false;
		}
	}
}
