using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// notify command 
	/// </summary>
	internal class NotifyCommand : CommandDefinition
	{
		/// <summary>
		/// Creates a new instance of the NotifyCommand class.
		/// </summary>
		public NotifyCommand() : base( "NOTIFY" )
		{
			// NOTIFY is allowed in AProg, SProg and Main blocks, with a quoted text of up to 256
			// characters.
			AllowedInCommandBlocks = CommandBlockTypes.AProg | CommandBlockTypes.SProg | CommandBlockTypes.Main;
			UseTimeControl = true;
			AllowUseOfTimeReferencePoint = true;
			QStrArgumentDefinition str = new QStrArgumentDefinition(new StringParser("256"));
			Arguments.Add( str );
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
			InstrumentNotifyCommand notifyCommand = new InstrumentNotifyCommand( Name, parser.Line, this );
			command = notifyCommand;
			
			if ( ! TryParseAndFillCommandParam( parser, context, notifyCommand, ref errorMessage ) )
			{
				return false;
			}

			return true;
		}
	}
}
