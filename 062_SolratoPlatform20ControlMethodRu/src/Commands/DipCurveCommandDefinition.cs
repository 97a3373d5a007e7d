using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
    /// <summary>
    /// Dip curve command definition
    /// </summary>
    internal class DipCurveCommandDefinition : CurveCommandDefinition
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="DipCurveCommandDefinition"/> class.
		/// </summary>
		/// <param name="iniSection">The ini section.</param>
		internal DipCurveCommandDefinition( IniSection iniSection )
			: base( iniSection.SectionName )
		{
			// Signal and time control default to on, the reference point to off, when the ini
			// section omits these keys.
			UseSignalFlag = iniSection.GetBool( "Signal", true );
			UseTimeControl = iniSection.GetBool( "Time", true );
			AllowUseOfTimeReferencePoint = iniSection.GetBool( "RefPt", false );

			// The curve definition is loaded after the flags are set, so the loaded syntax can see
			// them.
			LoadCurveCommandDefinition( iniSection );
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
			InstrumentDipCurveCommand dipCurveCommand = new InstrumentDipCurveCommand( Name, parser.Line, this );
			command = dipCurveCommand;

			// Assign to CurveCommand
			dipCurveCommand.CurveCommandIndex = context.CurrentCommandBlock.CurveCount;
			// The count goes up before parsing, so a curve that then fails to parse still uses up
			// an index.
			context.CurrentCommandBlock.CurveCount++;

			return TryParseAndFillCommandParam( parser, context, dipCurveCommand, ref errorMessage );
		}
	}
}
