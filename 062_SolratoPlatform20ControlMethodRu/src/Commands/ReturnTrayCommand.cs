using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// ReturnTray command
	/// </summary>
	internal class ReturnTrayCommand : CommandDefinition
	{
		private CommandDefinition _commandDefinition;

		/// <summary>
		/// Constructor to create based on MOVETRAY command syntax
		/// </summary>
		internal ReturnTrayCommand( IniSection iniSection ) :
			base( iniSection )
		{
			// A second definition from the same section builds the inner MOVETRAY command from
			// generated text.
			_commandDefinition = new CommandDefinition( iniSection );
			// Not legal to have CmdAlias for this commands, to avoid need to hardocde in Syntax command
			IsCmdIniCommand = false;
		}

		internal bool TryCreateCommand( int currentTrayIndex, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage )
		{
			command = null;

			// SetupTrayPositionVariable gives the parameter text that the inner definition parses
			// as its argument line.
			string movetrayParameter = context.CurrentCommandBlock.SetupTrayPositionVariable( currentTrayIndex );

			// This command will create the actual MOVETRAY command to use
			InstrumentCommand moveTrayCommand;
			if ( ! _commandDefinition.TryParseAndCreateCommand( new StringParser( movetrayParameter ), context, out moveTrayCommand, ref errorMessage ) )
			{
				return false;
			}

			string entryString = string.Format(System.Globalization.CultureInfo.InvariantCulture,"  {0} {1}", "ReturnTray", movetrayParameter );
			// This path leaves the current tray index as it is, unlike the parsed path.
			command = new InstrumentReturnTrayCommand( currentTrayIndex, entryString, moveTrayCommand ) { RuntimeAndBufferConsumptionFormulas = RuntimeAndBufferConsumptionFormulas };

			return true;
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
			command = null;

			// RETURNTRAY takes no arguments; the position comes from the current tray state.
			if ( ! parser.IsEndReached() )
			{
				errorMessage = new MdlErrorMessage( parser, "No argument supported" );
				return false;
			}

			// With no current tray, tray index 0 is used.
			int currentTrayIndex = context.CurrentTrayIndex ?? 0;

			string movetrayParameter = context.CurrentCommandBlock.SetupTrayPositionVariable( currentTrayIndex );

			if ( ! _commandDefinition.TryParseAndCreateCommand( new StringParser( movetrayParameter ), context, out command, ref errorMessage ) )
			{
				return false;
			}

			// Create instance of return command
			command = new InstrumentReturnTrayCommand( currentTrayIndex, parser.Line, command ) { InteractiveRunMode = true };
			command.RuntimeAndBufferConsumptionFormulas = RuntimeAndBufferConsumptionFormulas;
			// Cleared so that a later return cannot return the same tray again.
			context.CurrentTrayIndex = null;

			return true;
		}
	}
}
