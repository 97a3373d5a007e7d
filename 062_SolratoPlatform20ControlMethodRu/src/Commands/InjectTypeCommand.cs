using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// Inject controls
	/// </summary>
	internal class InjectTypeCommand : CommandDefinition
	{
		/// <summary>
		/// constructor to create syntax
		/// </summary>
		internal InjectTypeCommand()
			: base( "INJECTTYPE" )
		{
			// INJECTTYPE is allowed only in AProg blocks and accepts a time prefix, but no
			// reference point.
			AllowedInCommandBlocks = CommandBlockTypes.AProg;
			UseTimeControl = true;
			AllowUseOfTimeReferencePoint = false;

			SeqArgumentDefinition seq = new SeqArgumentDefinition( new[] { "Capture", "Analyte", "Enhancement", "Regeneration", "SingleCycleKinetics", "SolventCorrectionClassic", "SolventCorrectionStepwise", "Aba", "Dual", "Wash", "CarryoverControl", "General", "Ligand", "Poly", "InjectAndElute" } );
			// The value must be a literal so that it is known before the run.
			seq.AllowVariableValues = false; // in order to allow calculation of sample flow rate within the protocol parser
			Arguments.Add( seq );

			var r = new IntArgumentDefinition(1, 100);
			// Optional 'r', an integer from 1 to 100.
			Options.Add( new OptionDefinition('r', r, false) );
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
			InstrumentInjectTypeCommand instrumentinjecttypecommand = new InstrumentInjectTypeCommand( Name, parser.Line, this );
			command = instrumentinjecttypecommand;
			if ( ! TryParseAndFillCommandParam( parser, context, instrumentinjecttypecommand, ref errorMessage ) )
			{
				return false;
			}

			// The type is recorded only after a successful parse, so failed lines never reach the
			// injection tracker.
			context.InjectionTracker.AddInjectionType( instrumentinjecttypecommand.InjectTypeId );

			return true;
		}
	}
}
