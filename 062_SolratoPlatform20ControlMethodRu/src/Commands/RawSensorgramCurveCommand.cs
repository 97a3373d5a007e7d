using System;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// RawSensorgram curves.
	/// </summary>
	internal class RawSensorgramCurveCommand : CurveCommandDefinition
	{
		/// <summary>
		/// Initializes a new instance from an ini section.
		/// </summary>
		/// <param name="iniSection"></param>
		internal RawSensorgramCurveCommand( IniSection iniSection )
			: base( iniSection )
		{
			if ( Options.Count > 0 )
			{
				throw new IniFileException( iniSection.SectionName, "FLAG1", "The options (I and A) for this command is hardcoded and cannot be overridden in the definition" );
			}
			// 'A' takes 0 or 1; 'I' is a bare flag.
			Options.Add( new OptionDefinition( 'A', new IntArgumentDefinition( 0, 1 ), false ) );
			Options.Add( new OptionDefinition( 'I', new FlagArgumentDefinition(), false ) );

			if ( Arguments.Count > 0 )
			{
				throw new IniFileException( iniSection.SectionName, "PRM1", "No arguments supported" );
			}

			if ( IsCommandAliasUsed )
			{
				throw new IniFileException( iniSection.SectionName, "CmdAlias", "CmdAlias is not supported for this command" );
			}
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
			command = null;

			// Rejected after MODE -q has turned off sensorgrams; the check depends on the order of
			// lines in the method.
			if ( context.DisableSensorgrams )
			{
				errorMessage = new MdlErrorMessage( parser,
					string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0} {1} is not supported with {2} -q", "CURVE", "RawSensorgram", "MODE" ) );
				return false;
			}
			// The name is fixed as "RawSensorgram" whatever the section name, and the arguments
			// are not parsed here.
			command = new InstrumentRawSensorgramCurveCommand( "RawSensorgram", parser.Line, this );

			return true;
		}
	}

	/// <summary>
	/// RawSensorgram settings
	/// </summary>
	public class RawSensorgramSettings
	{
		/// <summary>
		/// true if RawSensorgram curve commands is used in method
		/// </summary>
		public bool Enabled { get; set; }
		/// <summary>
		/// Index of RawSensorgram curve command.
		/// </summary>
		public int CurveCommandIndex { get; set; }

		/// <summary>
		/// Creates settings with the given values
		/// </summary>
		/// <param name="enabled"></param>
		/// <param name="curveCommandIndex"></param>
		public RawSensorgramSettings( bool enabled, int curveCommandIndex )
		{
			Enabled = enabled;
			CurveCommandIndex = curveCommandIndex;
		}

		/// <summary>
		/// Creates disabled settings
		/// </summary>
		public RawSensorgramSettings() : this(false, -1)
		{
		}
	}
}
