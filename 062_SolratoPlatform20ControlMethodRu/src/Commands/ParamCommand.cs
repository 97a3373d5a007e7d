using System.Text.RegularExpressions;

using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// Param command allowing variable declarations and definitions.
	/// </summary>
	/// <remarks>Not a sensorgram curve command.</remarks>
	internal class ParamCommand : CommandDefinition
	{
		/// <summary>
		/// A name is letters first, then letters, digits or '_', wrapped by optional sigil and
		/// bracket characters; the match is anchored to the whole token.
		/// </summary>
		private static Regex myValidNameRegex = new Regex(
			@"\A([%$_&][(]*)?[a-zA-Z]+[a-zA-Z0-9_]*[%$_&)]*\Z",
			RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant );

		/// <summary>
		/// constructor to create syntax
		/// </summary>
		internal ParamCommand()
			: base( "PARAM" )
		{
			AllowedInCommandBlocks = CommandBlockTypes.AProg | CommandBlockTypes.SProg;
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
			string parameterName;
			int parameterCount = 0;

			// Every name is checked and registered; the instrument command itself holds no names.
			command = new InstrumentDeclarationCommand( Name, parser.Line );

			while ( parser.TryGetNextToken( out parameterName ) )
			{
				parameterCount++;

				if ( ! myValidNameRegex.Match( parameterName ).Success )
				{
					errorMessage = new MdlErrorMessage( parser, "Invalid parameter name" );
					return false;
				}

				// Names added before a failing token stay registered in the context.
				if ( ! context.Variables.TryAdd( new Variable( parameterName ) ) )
				{
					errorMessage = new MdlErrorMessage( parser, "Parameter name already used" );
					return false;
				}
			}

			// A PARAM line with no names is an error.
			if ( parameterCount < 1 )
			{
				errorMessage = new MdlErrorMessage( parser, "At least one variable must be defined" );
				return false;
			}

			return true;
		}
	}
}
