using System;
using System.Linq;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// Mode control
	/// </summary>
	internal class ModeCommand : CommandDefinition
	{
		/// <summary>
		/// constructor to create syntax
		/// </summary>
		internal ModeCommand()
			: base( "MODE" )
		{
			// constraints
			AllowedInCommandBlocks = CommandBlockTypes.AProg;
			// Store flag option and create FlagArgumentDefinition
			var flagarg = new FlagArgumentDefinition();
            // One flag definition instance is shared by the Q, R and S options.
            Options.Add('Q' , flagarg);	//DisableSensorgrams
            Options.Add('R', flagarg);	//DisableAutomaticAProgWashSequences
            Options.Add('S', flagarg);	//EnableAProgStrictlySequentialMode

			// store parameter and create definition
			Options.Add( 'D', new RealArgumentDefinition( new StringParser( "0.01 10" ) ) );
			// The range parser reads "min max"; for example "0 10" allows 0 to 10 inclusive.
			Options.Add( 'F', new RealArgumentDefinition( new StringParser( "0 10" ) ) );

			Options.Add('A', new IntArgumentDefinition(new StringParser("0 1")));
			Options.Add('K', new IntArgumentDefinition(new StringParser("0 1")));

			// The N value is at most 2 characters and must be a literal, since it is read below
			// while parsing.
			var n = new StrArgumentDefinition( new StringParser( "2" ) );
			n.AllowVariableValues = false;
			Options.Add( 'N', n );

			Options.Add( 'W', new RealArgumentDefinition( new StringParser( "0.3 20" ) ) );
			Options.Add( 'Z', new RealArgumentDefinition( new StringParser( "0 20" ) ) );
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
			//Create instance of mode command
			InstrumentModeCommand modecommand = new InstrumentModeCommand( Name, parser.Line );
			command = modecommand;

			//Call base class to define option values
			bool result = TryParseAndFillCommandParam( parser, context, modecommand, ref errorMessage );

			//Unpack and treat options
			Option option;
			// Test if command timing order verification is set to be skipped.
			if ( modecommand.Options.TryGet( 'N', out option ) )
			{
				// Every character must be 'T' in either case; the first other character fails the
				// line.
				foreach ( char c in option.Value.ToCharArray() )
				{
					if ( Char.ToUpperInvariant( c ) == 'T' )
					{
						// Timing order verification is turned off for the rest of the prerun, not
						// just this block.
						context.VerifyCommandTimingOrder = false;
					}
					else
					{	// Error in 'n' value
						errorMessage = new MdlErrorMessage( parser.LineNumber, option.Argument.CharIndex, "Invalid -n option character, only 'T' are allowed" );
						return false;
					}
				}
			}

			if ( modecommand.Options.Contains( 'Q' ) )
			{
				// Disable possible curve and sensorgrams
				context.CurrentCommandBlock.CurveCount = 0;
				context.DisableSensorgrams = true;
			}

			// F and A are accepted by the syntax but rejected when the system lacks the matching
			// feature.
			if ( modecommand.Options.TryGet( 'F', out option ) && ! context.CommandManager.SensorgramFilter.Enabled )
			{
				errorMessage = new MdlErrorMessage( parser.LineNumber, option.Argument.CharIndex, "The -f<filterTime> option may only be used on systems where sensorgram data filter is available" );
				return false;
			}

			if (modecommand.Options.TryGet('A', out option) && !context.CommandManager.SensorgramTimeAligner.Enabled)
			{
				errorMessage = new MdlErrorMessage(parser.LineNumber, option.Argument.CharIndex, "The -a<enable> option may only be used on systems where sensorgram time alignment is available");
				return false;
			}

			if ( modecommand.Options.Contains( 'R' ) )
			{
				context.DisableAutomaticAProgWashSequences = true;
			}

			if( modecommand.Options.Contains( 'S' ) )
			{
				context.EnableAProgStrictlySequentialMode = true;
			}

			return result;
		}
	}
}
