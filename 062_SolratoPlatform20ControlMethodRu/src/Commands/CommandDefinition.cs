using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// The runtime command is used to define the allowed syntax in the commands
	/// The parseCommand will check if the syntax of the command is valid and
	/// the return an InstrumentCommand which is used in the InstructionSet.
	/// </summary>
	internal class CommandDefinition : CommandDefinitionBase
	{
		#region Creation and Destruction

		internal CommandDefinition( string commandName )
			: base( commandName )
		{
		}

		/// <summary>
		/// Each block type (APROG, SPROG, MAIN) is allowed unless its INI key is false. Signal and
		/// Time default to on and RefPt to off.
		/// </summary>
		internal CommandDefinition( IniSection iniSection )
			: base( iniSection.SectionName )
		{
			// Starts from None so that only the flags set below are allowed.
			AllowedInCommandBlocks = CommandBlockTypes.None;

			if ( iniSection.GetBool( "APROG", true ) )
			{
				AllowedInCommandBlocks |= CommandBlockTypes.AProg;
			}

			if ( iniSection.GetBool( "SPROG", true ) )
			{
				AllowedInCommandBlocks |= CommandBlockTypes.SProg;
			}

			if ( iniSection.GetBool( "MAIN", true ) )
			{
				AllowedInCommandBlocks |= CommandBlockTypes.Main;
			}

			UseSignalFlag = iniSection.GetBool( "Signal", true );

			UseTimeControl = iniSection.GetBool( "Time", true );

			AllowUseOfTimeReferencePoint = iniSection.GetBool( "RefPt", false );

			// Loaded last, so the argument and option definitions come after the block and timing
			// flags.
			LoadCommandDefinition( iniSection );
		}

		#endregion
	}
}
