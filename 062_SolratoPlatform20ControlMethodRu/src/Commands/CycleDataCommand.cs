using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
    /// <summary>
	/// Define CycleData command
	/// </summary>
	/// <remarks>This is not a sensorgram curve command</remarks>
	internal class CycleDataCommand : RunDataCommand
	{
		/// <summary>
		/// Overridden constructor to disable flags etc.
		/// </summary>
		/// <param name="commandName"></param>
		internal CycleDataCommand( string commandName ) : base( commandName )
		{
			// Only allowed inside AProg blocks; any other block type is rejected by the base
			// syntax check.
			AllowedInCommandBlocks = CommandBlockTypes.AProg;

			// No time control options
			UseTimeControl = false;
			// With time control off, the reference point option is off as well, so CYCLEDATA takes
			// no timing prefix.
			AllowUseOfTimeReferencePoint = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CycleDataCommand"/> class
		/// with default Name "CYCLEDATA".
		/// </summary>
		internal CycleDataCommand()
			: this( "CYCLEDATA" )
		{
			// The data keys are added only by the parameterless constructor, so a subclass built
			// through the named constructor starts without StepName, StepPurpose and IsLocked.
			DataKeySyntax.AddKey( "StepName", new StrArgumentDefinition( 50 ) );
			DataKeySyntax.AddKey( "StepPurpose", new SeqArgumentDefinition( new[] { "Startup", "Analysis", "SolventCorrection", "RmaxControl", "Conditioning", "General", "Immobilization", "Calibration", "ChannelNormalization" } ) );
			DataKeySyntax.AddKey( "IsLocked", new SeqArgumentDefinition( new[] { "True", "False" } ) );
		}

		/// <summary>
		/// Attempts to verify the instrument command for a CycleDataCommand and ensure all run-time dynamic
		/// values are up-to-date.
		/// </summary>
		/// <param name="parser">StringParser reference to use</param>
		/// <param name="context">Current prerun context</param>
		/// <param name="command">The instrument command to modify if needed</param>
		/// <param name="errorMessage">Error message if verification fails</param>
		/// <returns><c>true</c> if successful, otherwise <c>false</c></returns>
		protected bool TryVerifyAndPrepareInstrumentCycleDataCommand( StringParser parser, PrerunContext context, InstrumentCycleDataCommand command, ref MdlErrorMessage errorMessage )
		{
			// Run data verification is delegated to the base class; for now cycle data adds no
			// checks of its own on top.
			if ( ! TryVerifyAndPrepareInstrumentRunDataCommand( parser, context, command, ref errorMessage ) )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Verifies that the provided name has not been used.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="context"></param>
		/// <param name="errorDescription"></param>
		/// <returns></returns>
		protected override bool HasNameBeenUsed( string name, PrerunContext context, ref string errorDescription )
		{
			// TryUseCycleDataId claims the name in the context, so a second CYCLEDATA with the
			// same name in one run is reported, even in another block.
			if ( ! context.TryUseCycleDataId( name ) )
			{
				errorDescription = "CycleData name has already been used";
				return true;
			}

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
			// The command is created and assigned before parsing so the out parameter is always
			// set, even when parsing fails.
			InstrumentCycleDataCommand sensorgramCommand = new InstrumentCycleDataCommand( Name, parser.Line, this );
			command = sensorgramCommand;

			if ( ! TryParseAndFillCommandParam( parser, context, sensorgramCommand, ref errorMessage ) )
			{
				return false;
			}

			// Verification runs only after the parameters have been filled, because it reads the
			// parsed values.
			return TryVerifyAndPrepareInstrumentCycleDataCommand( parser, context, sensorgramCommand, ref errorMessage );
		}
	}
}
