using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.Instrument;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// RefreshRun command
	/// </summary>
	internal class RefreshRunCommand : CommandDefinition
	{
		/// <summary>
		/// constructor to create syntax
		/// </summary>
		internal RefreshRunCommand()
			: base( "REFRESHRUN" )
		{
			AllowedInCommandBlocks = CommandBlockTypes.Main;
		}

		/// <summary>
		/// Try to parse the command using the syntax defined in this, subject to the supplied prerun context,
		/// and (if successful) create an InstrumentCommand. If not successful MdlErrorMessage will explain what
		/// fails.
		/// </summary>
		/// <param name="parser">Reference to the StringParser to use for parsing</param>
		/// <param name="context">PrerunContext to use for prerunning this command</param>
		/// <param name="command">Resulting InstrumentCommand when return is true. Undefined otherwise</param>
		/// <param name="errorMessage">MdlErrorMessage giving parsing error iff return is false.</param>
		/// <returns>true iff successful</returns>
		internal override bool TryParseAndCreateCommand( StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage )
		{
			// REFRESHRUN is allowed only in the Main block; each command gets its own run factory.
			InstrumentRefreshRunCommand refreshCommand = new InstrumentRefreshRunCommand( Name, parser.Line, this, new InstrumentRunFactory() );
			command = refreshCommand;

			return TryParseAndFillCommandParam( parser, context, refreshCommand, ref errorMessage );
		}
	}
}
