using System;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// Flow command
	/// </summary>
	internal class FlowCommand : CommandDefinition
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FlowCommand"/> class.
		/// </summary>
		/// <param name="iniSection">The ini section.</param>
		internal FlowCommand( IniSection iniSection ) : base( iniSection )
		{
			// The flow rate must be the first argument, because the formula below reads it as
			// PRM1.
			if ( Arguments.Count < 1 )
			{
				throw new IniFileException( iniSection.SectionName, "PRM1", "A flow rate parameter is required" );
			}

			if ( Arguments[ 0 ].TypeId != ArgumentTypeIds.Int && Arguments[ 0 ].TypeId != ArgumentTypeIds.Real )
			{
				throw new IniFileException( iniSection.SectionName, "PRM1", "The flow rate parameter must be \"INT\" or \"REAL\"." );
			}

			// This formula replaces any runtime formula from the ini: zero time, with the flow set
			// to the first argument.
			RuntimeAndBufferConsumptionFormulas = new CommandFormulas( new IniSection( "Time=0\r\nFlow=PRM1" ), ArgumentCount, Options.AllOptionCharacters );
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
			command = new InstrumentFlowCommand( Name, parser.Line, this );
			return TryParseAndFillCommandParam( parser, context, command, ref errorMessage );
		}
	}
}
