/*
 * Parses ChangeTray, which puts a tray of up to two racks in front of the instrument. An inner
 * definition built from the ini section does the syntax parsing, with /L and /R options added.
 * Next, the tray number is checked and each rack type is taken from its option or from the rack
 * now on that tray. A new tray is then stored in the rack manager and becomes the current tray.
 * The tray argument is replaced by the block's tray position variable, and the result is wrapped
 * with a setup-racks command in an InstrumentChangeTrayCommand.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.RackHandling;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

namespace Solrato.Platform20.Control.MethodRun.Commands
{
	/// <summary>
	/// Change tray allows us to change racks visible to the instrument as a
	/// whole unit.
	/// We expect the underlying command to accept an optional tray number
	/// as the first parameter (type char). This allows you to precheck and in the
	/// outer layer use the command to create the instrument command.
	/// The command definition must also accept /L and /R options that maps to the
	/// PlateL and PlateR parameters in the ChangeRack command.
	/// 
	/// The syntax is
	/// 
	/// ChangeTray tray_number /L:plate_left /R:plate_right
	/// </summary>
	internal class ChangeTrayCommand : CommandDefinition
	{
		#region Fields

		/// <summary>
		/// This inner definition does the actual text parsing for both entry points. This class
		/// adds tray and rack checks around it.
		/// </summary>
		private readonly CommandDefinition _commandDefinition;

		#endregion

		#region Creation and Destruction

		internal ChangeTrayCommand( IniSection iniSection )
			: base( "ChangeTray" )
		{
			_commandDefinition = new CommandDefinition( iniSection );

			// Append the standard options of ChangeRack to this command
			_commandDefinition.Options.Add( new OptionDefinition( 'L', new StrArgumentDefinition( 32 ), false ) );
			_commandDefinition.Options.Add( new OptionDefinition( 'R', new StrArgumentDefinition( 32 ), false ) );
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The command block supplies the text that replaces the tray argument. It is also parsed
		/// as the argument text in TryCreateCommand.
		/// </summary>
		private string SetupTrayPositionVariable( PrerunContext context, int forTrayIndex )
		{
			return context.CurrentCommandBlock.SetupTrayPositionVariable( forTrayIndex );
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Builds a ChangeTray command for a tray index that is already set up, using the block's
		/// tray position variable as its arguments. The rack manager's trays and the current tray
		/// index are not changed.
		/// </summary>
		internal bool TryCreateCommand( int currentTrayIndex,
			PrerunContext context,
			out InstrumentCommand command,
			ref MdlErrorMessage errorMessage )
		{
			command = null;

			string changeRackPart = SetupTrayPositionVariable( context, currentTrayIndex );

			MethodRun.StringParser parser = new MethodRun.StringParser( changeRackPart );

			if ( !_commandDefinition.TryParseAndCreateCommand( parser, context, out InstrumentCommand changeRackCommand, ref errorMessage ) )
			{
				return false;
			}

			// Instrument command to move the racks to the correct places
			InstrumentSetupRacksCommand setupRacksCommand =
				new InstrumentSetupRacksCommand( context.RackManager, currentTrayIndex );

			// The rebuilt source line has two leading spaces, then "ChangeTray" and the variable
			// text.
			string line = string.Format( CultureInfo.InvariantCulture, "  {0} {1}", "ChangeTray", changeRackPart );

			command = new InstrumentChangeTrayCommand( currentTrayIndex, line, changeRackCommand, setupRacksCommand );
			command.RuntimeAndBufferConsumptionFormulas = RuntimeAndBufferConsumptionFormulas;

			return true;
		}

		/// <summary>
		/// With a hotel, the number must lie in 1..MaxTrays; with MaxTrays 4, "3" passes and "5"
		/// fails. Without a hotel, only "1" is valid. Text that is not an integer always fails.
		/// </summary>
		private static bool ParseAndValidateTrayNumber( PrerunContext context, string argument, out int trayNumber )
		{
			if ( !int.TryParse( argument, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out trayNumber ) )
			{
				return false;
			}

			return context.RackManager.UseHotel ? 
				trayNumber >= 1 && trayNumber <= context.CommandManager.RackTraysSetup.MaxTrays :
				trayNumber == 1;
		}

		/// <summary>
		/// Two trays are equal when the names of their first two racks match ordinally and their
		/// hotel positions are equal. A missing rack counts as an empty name, and racks beyond
		/// index 1 are not compared.
		/// </summary>
		private bool IsTrayEqual( MethodRackTray current, MethodRackTray tray )
		{
			if ( current == null )
			{
				return ( tray == null );
			}

			if ( tray == null )
				return false;

			if ( string.CompareOrdinal( current[ 0 ]?.Name ?? "", tray[ 0 ]?.Name ?? "" ) != 0 )
			{
				return false;
			}

			if ( string.CompareOrdinal( current[ 1 ]?.Name ?? "", tray[ 1 ]?.Name ?? "" ) != 0 )
			{
				return false;
			}
			return current.TrayPositionInHotel == tray.TrayPositionInHotel;
		}

		/// <summary>
		/// Returns the rack's file name without its extension. "none" is returned when the tray or
		/// rack number is out of range or nothing is found.
		/// </summary>
		private string GetCurrentRackOnTray(PrerunContext context, int trayNumber, int rackNumber)
		{
			var rackManager = context.RackManager;
			if (trayNumber < 1 || rackManager.Trays.Count < trayNumber)
			{
				return "none";
			}

			var trays = rackManager?.Trays;
			if (trays == null)
			{
				return "none";
			}
			// The rack number is compared with the racks on the tray.
			// RackAtPosition is indexed from 1 here, while the tray indexer below uses 0 and 1.
			if (rackNumber < 1 || (trays[trayNumber - 1]?.Count ?? 0) < rackNumber)
			{
				return "none";
			}

			return trays[trayNumber - 1]?.RackAtPosition[rackNumber]?.FileNameWithoutExtension ?? "none";
		}

		internal override bool TryParseAndCreateCommand( MethodRun.StringParser parser,
			PrerunContext context,
			out InstrumentCommand command,
			ref MdlErrorMessage errorMessage )
		{
			if ( !_commandDefinition.TryParseAndCreateCommand( parser, context, out command, ref errorMessage ) )
			{
				return false;
			}
			Argument argument = command.Arguments[ 0 ];

			if ( !ParseAndValidateTrayNumber( context, argument.Value, out int trayNumber ) )
			{
				errorMessage = new MdlErrorMessage( parser.LineNumber, argument.CharIndex, "Invalid tray number" );
				return false;
			}

			string leftHand;
			// When /L is omitted, the rack now at position 1 of that tray is reused, so a bare
			// "ChangeTray 2" keeps the tray's current racks.
			if ( command.Options.TryGet( 'L', out Option leftHandOption ) )
			{
				leftHand = leftHandOption.Value;
			}
			else
			{
				leftHand = GetCurrentRackOnTray(context, trayNumber, 1);
			}

			string rightHand;
			if ( command.Options.TryGet( 'R', out Option rightHandOption ) )
			{
				rightHand = rightHandOption.Value;
			}
			else
			{
				rightHand = GetCurrentRackOnTray(context, trayNumber, 2);
			}

			var trayDefinitions = context.CommandManager.RackTraysSetup;
			if ( trayDefinitions == null )
			{
				errorMessage = new MdlErrorMessage( parser.LineNumber, argument.CharIndex, "ChangeTray is not supported" );
				return false;
			}

			// The left plate is created at rack position 1 and the right plate at position 2.
			if ( !trayDefinitions.TryCreateRack( context.RackManager.Definitions, 1, leftHand, "", out Rack leftPlate ) )
			{
				errorMessage = new MdlErrorMessage( parser.LineNumber,
					leftHandOption?.Argument.CharIndex ?? 0,
					"Invalid left hand micro plate/rack type" );
				return false;
			}

			if ( !trayDefinitions.TryCreateRack( context.RackManager.Definitions, 2, rightHand, "", out Rack rightPlate ) )
			{
				errorMessage = new MdlErrorMessage( parser.LineNumber,
					rightHandOption?.Argument.CharIndex ?? 0,
					"Invalid right hand micro plate/rack type" );
				return false;
			}

			if ( leftPlate != null )
			{
				// Only the first vial of each created plate is marked as booked.
				leftPlate.Vials[ 0 ].IsBooked = true;
			}
			if ( rightPlate != null )
			{
				rightPlate.Vials[ 0 ].IsBooked = true;
			}

			// The tray is sized from RacksPerTray, but only the first two positions are filled
			// here.
			MethodRackTray tray = new MethodRackTray( trayDefinitions.RacksPerTray );

			tray[ 0 ] = leftPlate;
			tray[ 1 ] = rightPlate;

			RackManager rackManager = context.RackManager;
			// When the tray number is past the existing trays, the array grows to MaxTrays and the
			// old trays are copied in. For example, with one tray, MaxTrays 4 and tray 3, slots 1
			// to 3 start empty and the new tray's hotel position is 3.
			if ( rackManager.Trays.Count < trayNumber )
			{
				MethodRackTray[] newTrays = new MethodRackTray[trayDefinitions.MaxTrays];
				for ( int n = 0; n < rackManager.Trays.Count; ++n )
				{
					newTrays[ n ] = rackManager.Trays[ n ];
				}
				rackManager.ReplaceTrays( newTrays );
				tray.TrayPositionInHotel = trayNumber;
			}
			else
			{
				// An existing tray keeps its hotel position. An empty slot falls back to the tray
				// number.
				tray.TrayPositionInHotel = rackManager.Trays[ trayNumber - 1 ]?.TrayPositionInHotel ?? trayNumber;
			}

			//only change plates if the trays are different 
			bool isCurrentTrayEqual = IsTrayEqual( rackManager.Trays[ trayNumber - 1 ], tray );
			// When the tray being changed is the current one (hotel position minus one equals
			// CurrentTrayIndex) and its racks differ, the command fails. For example, with
			// CurrentTrayIndex 0 and hotel position 1, new racks need ReturnTray first.
			if ( context.CurrentTrayIndex == tray.TrayPositionInHotel - 1 &&
				 isCurrentTrayEqual == false )
			{
				errorMessage = new MdlErrorMessage( parser.LineNumber,
					"ChangeTray cannot change plates on a tray without first using ReturnTray" );
				return false;
			}

			// The new tray replaces the stored one and becomes current, so later commands and the
			// next equality check see it.
			rackManager.Trays[ trayNumber - 1 ] = tray;
			context.CurrentTrayIndex = trayNumber - 1;

			string changeRackPart = SetupTrayPositionVariable( context, trayNumber - 1 );

			Argument trayArgument = command.Arguments[ 0 ];
			// The tray number argument is replaced by the variable text, keeping its character
			// index and definition.
			command.Arguments[ 0 ] = new Argument( changeRackPart, trayArgument.CharIndex, trayArgument.Definition );

			//need to move the plates into position
			InstrumentSetupRacksCommand setupRacksCommand =
				new InstrumentSetupRacksCommand( context.RackManager, trayNumber - 1 );

			// The parsed command is wrapped together with the tray and the setup-racks command.
			command = new InstrumentChangeTrayCommand( tray, trayNumber - 1, parser.Line, command, setupRacksCommand );
			command.RuntimeAndBufferConsumptionFormulas = RuntimeAndBufferConsumptionFormulas;
			return true;
		}

		#endregion
	}
}
