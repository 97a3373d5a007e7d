/*
 * Checks an ini-defined buffer command and, while a method is parsed, records which buffer the
 * method uses. The constructor rejects definitions whose first argument is missing, is not a CHAR,
 * or allows characters that the pattern flags. TryParseAndCreateCommand lets the base class parse
 * the line and then stores the buffer letter.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	internal class BufferCommand : CommandDefinition
	{
		internal BufferCommand( IniSection iniSection )
			: base( iniSection )
		{
			// Argument 0 holds the buffer position, so every later check and the parse step read
			// index 0.
			if ( Arguments.Count < 1 )
				throw new IniFileException( iniSection.SectionName, "PRM1", "A buffer position parameter is required" );

			if ( Arguments[ 0 ].TypeId != ArgumentDefinitions.ArgumentTypeIds.Char )
				throw new IniFileException( iniSection.SectionName, "PRM1", "The buffer position parameter must be \"CHAR\"." );

			// Any allowed character that the pattern matches, such as 'E' or '1', fails the
			// definition.
			if ( Regex.IsMatch( Arguments[ 0 ].AllowedCharacters, "[^[A-Da-d]" ) == true )
				throw new IniFileException( iniSection.SectionName, "PRM1", "The buffer position parameter may only support buffer 'A', 'B', 'C' and 'D'." );
		}

		internal override bool TryParseAndCreateCommand( MethodRun.StringParser parser,
			PrerunContext context,
			out InstrumentCommand command,
			ref MdlErrorMessage errorMessage )
		{
			if ( base.TryParseAndCreateCommand( parser, context, out command, ref errorMessage ) == false )
			{
				return false;
			}

			// Only the first buffer command inside the Main block sets the position. Later ones,
			// and those in other blocks, leave it unchanged.
			if ( ( context.MdlMethod.BufferPosition == null ) &&
				 ( context.CurrentCommandBlock is Main ) )
			{
				// The first character is upper-cased with the invariant culture, so "b" is stored
				// as 'B'.
				context.MdlMethod.BufferPosition = char.ToUpper( command.Arguments[ 0 ].Value[ 0 ], CultureInfo.InvariantCulture );
			}

			return true;
		}
	}
}
