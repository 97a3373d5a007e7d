/*
 * Defines the CALLBACK command, which takes a callback name and a variable number of further
 * arguments. After the shared parsing, certain names get extra checks: ReadDip is rejected
 * outright. WAIT4TEMP borrows the TEMP command's first argument definition to check its optional
 * parameter. DOCKCHIP needs exactly three more quoted strings, and NEWIFC takes no parameters.
 * Every other name is accepted once the shared parsing succeeds.
 */
using System;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	internal class CallBackCommandDefinition : CommandDefinition
	{
		#region Creation and Destruction

		/// <summary>
		/// The command is allowed in AProg, SProg and Main blocks, uses time control and time
		/// reference points, and has no signal flag. Only the callback name is declared as an
		/// argument. The variable-argument flag lets further values through, and the handlers below
		/// check them by count.
		/// </summary>
		public CallBackCommandDefinition()
			: base( "CALLBACK" )
		{
			base.AllowedInCommandBlocks = CommandBlockTypes.AProg | CommandBlockTypes.SProg | CommandBlockTypes.Main;
			base.HasVariableNumberOfArguments = true;
			base.UseTimeControl = true;
			base.AllowUseOfTimeReferencePoint = true;
			base.UseSignalFlag = false;
			Arguments.Add( new QStrArgumentDefinition( new StringParser( "256" ) ) );
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The callback name plus at most one parameter is allowed. With three or more arguments,
		/// the error points at the second one.
		/// </summary>
		private static bool HandleWait4TempCommand( MethodRun.StringParser parser,
			PrerunContext context,
			InstrumentCallBackCommand instrumentCommand,
			ref MdlErrorMessage errorMessage )
		{
			Argument commandArgument = instrumentCommand.Arguments[ 0 ];
			CommandDefinitionBase waitTempCommandDefinition;
			// The TEMP definition must be registered with the command manager before WAIT4TEMP can
			// be checked.
			if ( !context.CommandManager.TryGetCommand( "Temp", out waitTempCommandDefinition ) )
			{
				errorMessage = new MdlErrorMessage( parser.LineNumber,
					commandArgument.CharIndex,
					"Cannot find TEMP command definition." );
				return false;
			}

			if ( instrumentCommand.Arguments.Count > 1 )
			{
				Argument waitTempParameterArgument = instrumentCommand.Arguments[ 1 ];

				if ( instrumentCommand.Arguments.Count > 2 )
				{
					errorMessage = new MdlErrorMessage( parser.LineNumber,
						waitTempParameterArgument.CharIndex,
						"Too many parameters" );
					return false;
				}

				ArgumentDefinitionBase waitTempParameterArgumentDefinition = waitTempCommandDefinition.GetArgumentIndex( 0 );
				if ( waitTempParameterArgumentDefinition == null )
				{
					errorMessage = new MdlErrorMessage( parser.LineNumber,
						waitTempParameterArgument.CharIndex,
						"Invalid TEMP command definition, missing argument" );
					return false;
				}

				string prerunError = string.Empty;
				// The parameter is pre-run against TEMP's first argument definition, so it follows
				// the same rules as the first argument of a TEMP command.
				if ( !waitTempParameterArgumentDefinition.Prerun( waitTempParameterArgument.Value, context, ref prerunError ) )
				{
					errorMessage = new MdlErrorMessage( parser.LineNumber, waitTempParameterArgument.CharIndex, prerunError );
					return false;
				}
			}

			RuntimeAndBuffer.CommandFormulas formulas;
			// When no "Wait4Temp" formula is registered, the command keeps whatever formulas it
			// already had and still succeeds.
			if ( context.CommandManager.TryGetRuntimeAndBufferFormula( "Wait4Temp", out formulas ) )
			{
				instrumentCommand.RuntimeAndBufferConsumptionFormulas = formulas;
			}
			return true;
		}

		/// <summary>
		/// Exactly four arguments are required: the callback name at index 0 and three values at
		/// indexes 1 to 3.
		/// </summary>
		private static bool HandleDockChipCommand( MethodRun.StringParser parser,
			PrerunContext context,
			InstrumentCallBackCommand instrumentCommand,
			ref MdlErrorMessage errorMessage )
		{
			if ( instrumentCommand.Arguments.Count != 4 )
			{
				// On a wrong count, the error is placed at the last argument given.
				Argument dockChipArgument = instrumentCommand.Arguments[ instrumentCommand.Arguments.Count - 1 ];
				errorMessage = new MdlErrorMessage( parser.LineNumber, dockChipArgument.CharIndex, "Invalid number of parameters" );
				return false;
			}

			// A single throwaway QStr definition with 50 as its first constructor value checks
			// each of the three values in turn.
			QStrArgumentDefinition xmlArgument = new QStrArgumentDefinition( 50, false );

			string prerunError = string.Empty;
			for ( int argumentIndex = 1; argumentIndex <= 3; ++argumentIndex )
			{
				Argument dockChipArgument = instrumentCommand.Arguments[ argumentIndex ];
				if ( !xmlArgument.Prerun( dockChipArgument.Value, context, ref prerunError ) )
				{
					errorMessage = new MdlErrorMessage( parser.LineNumber, dockChipArgument.CharIndex, prerunError );
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// NEWIFC takes only the callback name. Any extra argument is an error, reported at the
		/// position of argument 1.
		/// </summary>
		private static bool HandleNewIfcCommand( MethodRun.StringParser parser,
			InstrumentCallBackCommand instrumentCommand,
			ref MdlErrorMessage errorMessage )
		{
			if ( instrumentCommand.Arguments.Count != 1 )
			{
				Argument callbackArgument = instrumentCommand.Arguments[ 1 ];
				errorMessage = new MdlErrorMessage( parser.LineNumber, callbackArgument.CharIndex, "Invalid number of parameters" );
				return false;
			}
			return true;
		}

		#endregion

		#region Internal Methods

		internal override bool TryParseAndCreateCommand( MethodRun.StringParser parser,
			PrerunContext context,
			out InstrumentCommand command,
			ref MdlErrorMessage errorMessage )
		{
			// The instrument command is created first and then filled in by the shared argument
			// parser.
			InstrumentCallBackCommand instrumentCommand = new InstrumentCallBackCommand( Name, parser.Line, this );

			// Need to peek the rest of the line because the command checking that
			// depends on the number of arguments may also check the allowed
			// time for the whole command.
			parser.PeekRestOfLine();

			// The out parameter is assigned before parsing, so the caller gets the partly built
			// command even when parsing fails.
			command = instrumentCommand;
			if ( !TryParseAndFillCommandParam( parser, context, instrumentCommand, ref errorMessage ) )
			{
				return false;
			}

			Argument callbackCommand = command.Arguments[ 0 ];
			// The name is matched without regard to case, so "readdip" is rejected too.
			if ( callbackCommand.Value.Equals( "ReadDip", StringComparison.OrdinalIgnoreCase ) )
			{
				errorMessage = new MdlErrorMessage( parser.LineNumber, callbackCommand.CharIndex,
					"\"CALLBACK ReadDip\" is no longer supported, use the \"ReadDip\" command instead." );
				return false;
			}

			if ( callbackCommand.Value.Equals( "WAIT4TEMP", StringComparison.OrdinalIgnoreCase ) )
			{
				return HandleWait4TempCommand( parser, context, instrumentCommand, ref errorMessage );
			}

			if ( callbackCommand.Value.Equals( "DOCKCHIP", StringComparison.OrdinalIgnoreCase ) )
			{
				return HandleDockChipCommand( parser, context, instrumentCommand, ref errorMessage );
			}

			if ( callbackCommand.Value.Equals( "NEWIFC", StringComparison.OrdinalIgnoreCase ) )
			{
				return HandleNewIfcCommand( parser, instrumentCommand, ref errorMessage );
			}
			// Callback names without a special handler need no checks beyond the shared parsing.
			return true;
		}

		#endregion
	}
}
