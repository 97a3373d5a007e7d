using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// RpOfs command 
	/// </summary>
	internal class RpOfsCommand : CommandDefinition
	{
		/// <summary>
		/// constructor to create syntax
		/// </summary>
		public RpOfsCommand() : base( "RPOFS" )
		{
			AllowedInCommandBlocks = CommandBlockTypes.AProg;
            // Integer from -10000 to 86400; a variable value is allowed and checked at run time.
            Arguments.Add( new IntArgumentDefinition( new StringParser( "-10000 86400" ) )
            {
                AllowVariableValues = true
            });
			UseTimeControl = true;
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
		internal override bool TryParseAndCreateCommand(StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage)
		{
			InstrumentRpOfsCommand rpofsCommand = new InstrumentRpOfsCommand(Name, parser.Line, this);
			command = rpofsCommand;
			
			// No checks beyond the syntax; the values are filled from the parsed arguments.
			if (!TryParseAndFillCommandParam(parser, context, rpofsCommand, ref errorMessage))
			{
				return false;
			}

			return true;
		}
	}
}
