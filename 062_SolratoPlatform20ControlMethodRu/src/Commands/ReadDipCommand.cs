using System;

using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Commands
{

	/// <summary>
	/// ReadDip command
	/// </summary>
	internal class ReadDipCommand : CommandDefinition
	{
		/// <summary>
		/// constructor to create syntax
		/// </summary>
		internal ReadDipCommand()
			: base( "ReadDip" )
		{
			AllowedInCommandBlocks = CommandBlockTypes.AProg | CommandBlockTypes.Main;
			UseTimeControl = true;
			AllowUseOfTimeReferencePoint = true;
			// This command triggers method preparation.
			TriggersMethodPreparation = true;

			// Add Arguments
			QStrArgumentDefinition str = new QStrArgumentDefinition( 32 );	// dipName
			Arguments.Add( str );

			// Add options
			StrArgumentDefinition optionstr = new StrArgumentDefinition( 100 );
			Options.Add( 'R', optionstr );	// Row idx string
			Options.Add( 'U', new FlagArgumentDefinition() );	// unlock row if locked row command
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
			// The AProg flag is fixed when the command is created, from the block the command sits
			// in.
			InstrumentReadDipCommand dipCommand = new InstrumentReadDipCommand( Name, parser.Line, this, context.CurrentCommandBlock is AProg );
			command = dipCommand;
			
			// Fill dip parameters
			if ( ! TryParseAndFillCommandParam( parser, context, dipCommand, ref errorMessage ) )
			{
				return false;
			}

			// Populate rowIdx
			Option rowIdx;
			// Row parsing is skipped when the R value names a variable, because its value is only
			// known at run time.
			if ( dipCommand.Options.TryGet( 'R', out rowIdx ) && !context.Variables.Contains(rowIdx.Value) )
			{
				if ( ! dipCommand.TryInitializeFromRowsOptionValue( rowIdx.Value, ref errorMessage ) )
				{
					// The row parser's char index is relative to the option value, so the option's
					// offset is added to place it on the line.
					errorMessage.LineNumber = parser.LineNumber;
					errorMessage.CharIndex += rowIdx.Argument.CharIndex;
					return false;
				}
			}
			return true;
		}
	}
}
