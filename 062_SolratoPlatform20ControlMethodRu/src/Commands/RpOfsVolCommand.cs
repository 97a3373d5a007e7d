using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// RpOfsVol command 
	/// </summary>
	internal class RpOfsVolCommand : CommandDefinition
	{
		/// <summary>
		/// constructor to create syntax
		/// </summary>
		public RpOfsVolCommand() : base( "RPOFSVOL" )
		{
			AllowedInCommandBlocks = CommandBlockTypes.AProg;
			// Two reals, from 1.0 to 10000 and from 0.1 to 1000; each may be a variable.
			Arguments.Add( new RealArgumentDefinition( new StringParser( "1.0 10000" ) ) { AllowVariableValues = true } );
			Arguments.Add( new RealArgumentDefinition( new StringParser( "0.1 1000" ) ) { AllowVariableValues = true } );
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
			InstrumentRpOfsVolCommand rpofsCommand = new InstrumentRpOfsVolCommand(Name, parser.Line, this);
			command = rpofsCommand;
			
			// Only syntax is checked here, with no further verification.
			if (!TryParseAndFillCommandParam(parser, context, rpofsCommand, ref errorMessage))
			{
				return false;
			}

			return true;
		}
	}
}
