using System;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.Instrument;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// "Options" command.
	/// Syntax: OPTIONS [MethPrep[=]]
	/// 
	/// One parameter naming a wash procedure. An equal sign (=) alone disables
	/// the procedure, an equal sign followed by text gives a custom wash definition.
	/// </summary>
	internal class OptionsCommand : CommandDefinition
	{
		/// <summary>
		/// constructor to create syntax
		/// </summary>
		internal OptionsCommand()
			: base( "OPTIONS" )
		{
			// OPTIONS is allowed only in the Main block; its single argument is at most 80
			// characters.
			AllowedInCommandBlocks = CommandBlockTypes.Main;
			Arguments.Add( new StrArgumentDefinition( 80, false ) );
		}

		private static bool TryMatchAndExtract( ref string argument, string match )
		{
			// Matching ignores case; on success the matched prefix is cut off and the rest stays
			// in the argument.
			if ( ! argument.StartsWith( match, StringComparison.OrdinalIgnoreCase ) )
			{
				return false;
			}

			argument = argument.Substring( match.Length );
			return true;
		}

		/// <summary>
		/// Tries to parse a wash procedure id at the start of the argument and removes it from the argument.
		/// </summary>
		/// <param name="argument">Argument to parse; the remainder after the id on success</param>
		/// <param name="procedureId">Parsed wash procedure id</param>
		/// <returns>true if a wash procedure id was found</returns>
		internal static bool TryParseWashProcedureId( ref string argument, out WashProcedureId procedureId )
		{
			// The order matters only if one id is a prefix of another; at present none of the four
			// is.
			if ( TryMatchAndExtract( ref argument, "MethPrep" ) )
			{
				procedureId = WashProcedureId.MethPrep;
				return true;
			}
			if ( TryMatchAndExtract( ref argument, "MethEnd" ) )
			{
				procedureId = WashProcedureId.MethEnd;
				return true;
			}

			if ( TryMatchAndExtract( ref argument, "AprgPrep" ) )
			{
				procedureId = WashProcedureId.AprgPrep;
				return true;
			}

			if ( TryMatchAndExtract( ref argument, "AprgEnd" ) )
			{
				procedureId = WashProcedureId.AprgEnd;
				return true;
			}

			// On failure the out value is just a placeholder; callers must check the return value.
			procedureId = WashProcedureId.MethPrep;
			return false;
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
			InstrumentOptionsCommand optionsCommand = new InstrumentOptionsCommand( Name, parser.Line, this );
			command = optionsCommand;
			if ( ! TryParseAndFillCommandParam( parser, context, optionsCommand, ref errorMessage ) )
			{
				return false;
			}

			Argument argument = optionsCommand.Arguments[ 0 ];
			string argumentValue = argument.Value;

			WashProcedureId washProcedureId;

			bool isValidArgument = TryParseWashProcedureId( ref argumentValue, out washProcedureId );
			// After the id only nothing or '='-prefixed text may follow, so "MethPrepX" is
			// rejected.
			if ( isValidArgument && ! String.IsNullOrEmpty( argumentValue ) && ! argumentValue.StartsWith( "=", StringComparison.OrdinalIgnoreCase ) )
			{
				isValidArgument = false;
			}

			if ( ! isValidArgument )
			{
				errorMessage = new MdlErrorMessage( parser.LineNumber, argument.CharIndex,
					string.Format( CultureInfo.InvariantCulture, "Invalid wash procedure id, expecting: {0}, {1}, {2} or {3}", WashProcedureId.MethPrep, WashProcedureId.MethEnd, WashProcedureId.AprgPrep, WashProcedureId.AprgEnd ) );
				return false;
			}

			AutomaticWashProcedureSetting washProcedureSetting;

			// A bare id enables the procedure with its default definition (null).
			if ( String.IsNullOrEmpty( argumentValue ) )
			{
				washProcedureSetting = new AutomaticWashProcedureSetting( washProcedureId, true, null );
			}
			else if ( argumentValue.Equals( "=", StringComparison.OrdinalIgnoreCase ) )
			{
				// A lone "=" disables the procedure.
				washProcedureSetting = new AutomaticWashProcedureSetting( washProcedureId, false );
			}
			else
			{
				// The leading '=' is dropped; for example "MethEnd=abc" gives the custom
				// definition "abc".
				string customWashDefinition = argumentValue.Substring( 1 );
				washProcedureSetting = new AutomaticWashProcedureSetting( washProcedureId, true, customWashDefinition );
			}

			optionsCommand.WashProcedureSetting = washProcedureSetting;

			return true;
		}
	}
}
