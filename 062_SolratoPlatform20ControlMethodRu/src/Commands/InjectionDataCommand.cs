using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// Sensorgram curve for signal point collection during a (RunMode.Analysis) injection.
	/// </summary>
	/// <remarks>Also known as Injection Metadata.</remarks>
	internal class InjectionDataCommand : CurveDataCommand
	{
		/// <summary>
		/// Overridden constructor to allow using Injection (reference) Point.
		/// </summary>
		/// <param name="commandName"></param>
		internal InjectionDataCommand( string commandName ) : base( commandName )
		{
            // Overriden to allow use of Injection (reference) Point.
            Options.Add( 'I', new IntArgumentDefinition() { MinValue = 1, MaxValue = 64 } );
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InjectionDataCommand"/> class
		/// with default Name "INJECTIONDATA".
		/// </summary>
		internal InjectionDataCommand()
			: this( "INJECTIONDATA" )
		{
			// Injection metadata keys are added only by the default-name constructor.
			DataKeySyntax.PopulateWithInjectionMetaData();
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
			InstrumentInjectionDataCommand sensorgramCommand = new InstrumentInjectionDataCommand( Name, parser.Line, this );
			command = sensorgramCommand;

			if ( ! TryParseAndFillCommandParam( parser, context, sensorgramCommand, ref errorMessage ) )
			{
				return false;
			}

			// Curve data verification runs only after a successful fill.
			return TryVerifyAndPrepareInstrumentCurveDataCommand( parser, context, sensorgramCommand, ref errorMessage );
		}
	}
}
