/*
 * Holds the sample hotel's size and tray and door state for the simulator, and builds the
 * instrument command strings for it. The constructor and SetupHotelSize both set the model's tray
 * limit from the instrument type. SetupHotelSize deletes the saved state file, sends a Config
 * command through the runner, and then applies the new size. SaveHotelState writes the current
 * tray and door flags as a "StatusFile -vb" line under the simulator root.
 * RestoreHotelStatePreparationCommand builds a command that runs a file of the same name from
 * %flash% as a sequence.
 */
using System;
using System.IO;
using System.Text;
using Solrato.InstrumentCommunication;
using InstrumentSimulator.Model;

namespace InstrumentSimulator.Business
{
	internal class HotelHandler
	{
		private readonly IInstrumentRun _runner;
		private readonly SampleHotel _hotelModel;
		private readonly string _simulatorRootDirectory;
		/// <summary>
		/// Sensor values sent for [Temp]Sensors: 31 for a large hotel and 15 for a small one.
		/// </summary>
		private const string LargeHotelTempSensorsConfigValue = "31";
		private const string SmallHotelTempSensorsConfigValue = "15";

		private const string LargeHotelTempConfigParameters =
			"[Temp]HotelRegulatorP=5 HotelRegulatorI=0.05 HotelRegulatorD=0 "
			+ "HotelMinCurrent=-5 HotelMaxCurrent=5 HotelMinTarget=4 HotelMaxTarget=40 StableDeviationHotel=1";

		private const string SavedHotelStateFile = "SimulatorHotelState.seq";

		public const int MaxShelfCount = 6;

		public string SavedHotelStatePath
		{
			get { return Path.Combine(_simulatorRootDirectory, SavedHotelStateFile); }
		}

		public HotelHandler(
			IInstrumentRun runner,
			SampleHotel hotelModel,
			string simulatorRootDirectory,
			InstrumentTypeId instrumentTypeId)
		{
			_runner = runner;
			_hotelModel = hotelModel;
			_simulatorRootDirectory = simulatorRootDirectory;
			_hotelModel.HasRemovableTray = instrumentTypeId.HasRemovableTray();
			PrepareHotelSize(instrumentTypeId);
		}

		private void PrepareHotelSize(InstrumentTypeId instrumentTypeId)
		{
			// A large hotel allows MaxShelfCount (6) trays, and any other hotel allows 2.
			_hotelModel.MaxTrays = instrumentTypeId.HasLargeHotel() ? MaxShelfCount : 2;
		}

		public void SetupHotelSize(InstrumentTypeId typeId)
		{
			// The saved state is deleted before the command is sent, so it is gone even if the
			// command then fails.
			PurgeHotelState();
			ExitCode se;
			_runner.TryRunCommand(SetupHotelSizePreparationsCommand(typeId), 20000, out se);
			// A lost connection is not treated as an error. In that case the local size is still
			// updated below.
			if (!se.IsConnectionLost && se.IsError)
			{
				throw new InstrumentErrorException(se);
			}
			PrepareHotelSize(typeId);
		}

		private void PurgeHotelState()
		{
			if (File.Exists(SavedHotelStatePath))
			{
				File.Delete(SavedHotelStatePath);
			}
		}

		public void SaveHotelState()
		{
			string ss = FormattableString.Invariant(
				$"{StatusKey.TrayOnUpperShelf}={StatusKey.BoolToString(_hotelModel.UpperTrayLoaded)} {StatusKey.TrayOnLowerShelf}={StatusKey.BoolToString(_hotelModel.LowerTrayLoaded)}");

			StringBuilder sb = new StringBuilder();

			if (_hotelModel.IsLargeHotel)
			{
				// Shelves are read from TrayLoaded at indexes 1 to 6, so TrayLoaded must have at
				// least 7 entries. The output looks like "TrayOnShelf1=… TrayOnShelf6=… " and ends
				// with a space.
				for (int shelfNumber = 1; shelfNumber <= MaxShelfCount; shelfNumber++)
				{
					sb.Append("TrayOnShelf");
					sb.Append(shelfNumber);
					sb.Append('=');
					sb.Append(StatusKey.BoolToString(_hotelModel.TrayLoaded[shelfNumber]));
					sb.Append(' ');
				}
			}
			// For a small hotel this is empty, so the status line gets an extra space between the
			// upper/lower part and the door part.
			string largeHotelStateParam = sb.ToString();

			string statusFileContent = FormattableString.Invariant(
				$"StatusFile -vb {ss} {largeHotelStateParam} {StatusKey.HotelDoorOpen}={StatusKey.BoolToString(_hotelModel.DoorOpen)}");

			File.WriteAllText(SavedHotelStatePath, statusFileContent, Encoding.GetEncoding(1252));
		}

		public static string SetupHotelSizePreparationsCommand(InstrumentTypeId typeId)
		{
			bool largeHotel = typeId.HasLargeHotel();
			string tempSensorsValue = largeHotel ? LargeHotelTempSensorsConfigValue : SmallHotelTempSensorsConfigValue;
			// Regulator parameters are sent only for the large hotel; the small hotel gets the
			// sensor value and shelf count alone.
			string tempConfigParams = largeHotel ? LargeHotelTempConfigParameters : "";
			// The shelf count comes from HotelShelfCount, which is separate from the MaxTrays
			// value set in PrepareHotelSize.
			int shelfCount = typeId.HotelShelfCount();

			return FormattableString.Invariant(
				$"Config {ConfigKey.TempSensors}={tempSensorsValue} {ConfigKey.HotelShelfCount}={shelfCount} {tempConfigParams}");
		}

		public static string RestoreHotelStatePreparationCommand
		{
			get
			{
				return FormattableString.Invariant(
					$"IF FileExist(\"%flash%{SavedHotelStateFile}\") THEN Sequence -d \"%flash%{SavedHotelStateFile}\"");
			}
		}
	}
}
