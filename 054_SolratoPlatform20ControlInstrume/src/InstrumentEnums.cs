using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{

	/// <summary>
	/// Defines the possible exit codes for the instrument manager.
	/// <para />
	/// Values defined in Platform Interface Definitions Table, 1.3.0.
	/// <para />
	/// WARNING! Do not change the values in this enum without updating the SMC 2.0 files!
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
	[Serializable]
	public enum InstrumentManagerExitCode
	{
		/// <summary>
		/// No exit code defined.
		/// </summary>
		None = 0,

		/// <summary>
		/// Instrument is not online.
		/// </summary>
		PreconditionOnlineFailed = 1,

		/// <summary>
		/// An operation that requires chip docked was started
		/// but instrument has a chip already undocked.
		/// </summary>
		PreconditionChipDockedFailed = 2,

		/// <summary>
		/// An operation that requires chip undocked was started
		/// but instrument has a chip already undocked.
		/// </summary>
		PreconditionChipUndockedFailed = 3,

		/// <summary>
		/// The callback activity from the method is registered but the callback
		/// activity encountered an issue with the command.
		/// </summary>
		InvalidCallbackCommand = 4,

		/// <summary>
		/// Seemed to have failed when the create report command is sent the arguments given.
		/// </summary>
		CallbackCreateReportInvalidNumberOfArguments = 5,

		/// <summary>
		/// Report definition file provided in the method's create report command originated.
		/// Indication that the file does not exist in the method, or was not able to locate the file.
		/// </summary>
		CannotFindReportDefinition = 6,

		/// <summary>
		/// Indicates that the batch calculation fails.
		/// </summary>
		FailedToCalculateReport = 7,

		/// <summary>
		/// Indicates that the generation of an rtf file fails for some reason.
		/// </summary>
		FailedToGenerateRtfReport = 8,

		/// <summary>
		/// Instrument Manager asked to run an instrument method
		/// that has PreRunError != (0x00 | 0x01).
		/// </summary>
		TriedToStartMethodWithPrerunError = 9,

		/// <summary>
		/// Exception return from IR starting a method.  Not recoverable error.                  
		/// May not be able to end the method in this case.
		/// </summary>
		ExceptionStartingMethod = 10,

		/// <summary>
		/// The door could not be opened.
		/// </summary>
		FailedToOpenDoor = 11,

		/// <summary>
		/// Exception return from IR aborting a method or timeout when pause
		/// or stop methods while chip is in the instrument.
		/// </summary>
		ExceptionEndingMethod = 12,

		/// <summary>
		/// Indicates that the callback command for wait for temperature fails due to invalid number of parameters.
		/// </summary>
		CallbackWait4TempInvalidNumberOfArguments = 13,

		/// <summary>
		/// Indicates that the callback command for wait for temperature fails due to invalid target given.
		/// </summary>
		CallbackWait4TempInvalidTemperature = 14,

		/// <summary>
		/// Indicates that the callback command for wait for temperature fails due to time out
		/// or destination temperature has not reached.
		/// </summary>
		CallbackWait4TempFailed = 15,

		/// <summary>
		/// Indicates that the callback command for New IFC command failed when the command
		/// paramters are incorrect.
		/// </summary>
		CallbackDockChipInvalidNumberOfArguments = 16,

		/// <summary>
		/// Indicates that chip save to the system has experienced an exception.
		/// </summary>
		FailedToSaveChip = 17,

		/// <summary>
		/// Indicates that chip docking by the method failed.
		/// </summary>
		FailedToDockChipFromMethod = 18,

		/// <summary>
		/// Indicates that the type of chip is not the same as expected and, therefore,
		/// cannot load the chip information.
		/// </summary>
		OtherChipTypeRequired = 19,

		/// <summary>
		/// Indicates that the callback command with new ifc commands fails due to invalid
		/// number of arguments passed in by the command.
		/// </summary>
		CallbackNewIfcInvalidNumberOfArguments = 20,

		/// <summary>
		/// Indicates that the new ifc command does not include a manufacturing code, thus
		/// cannot be used for recognizing ifc data.
		/// </summary>
		NoIfcManufactureCode = 21,

		/// <summary>
		/// Indicates that the new ifc input fails to be saved in the system.
		/// </summary>
		FailedToSaveIfc = 22,

		/// <summary>
		/// Indicates that reading the ifc from the instrument has failed.
		/// </summary>
		FailedToFetchIfcFromInstrument = 23,

		/// <summary>
		/// Indicates that the instrument activity queue has crashed due to unaccounted for
		/// exceptions.
		/// </summary>
		InstrumentActivityQueueCrashed = 24,

		/// <summary>
		/// An ifc with same ifc type exists in the database but manufactured code is different.
		/// </summary>
		IfcManufactureCodeUsedInDatabaseWithDifferentIfcType = 25,

		/// <summary>
		/// Timeout start idle standby while waiting for temperature.
		/// </summary>
		TimeoutStartingIdleStandby = 26,

		/// <summary>
		/// Timeout stop idle standby while waiting for temperature.
		/// </summary>
		TimeoutStoppingIdleStandby = 27,

		/// <summary>
		/// Fall back method only applicable to the docked chip data from TR method
		/// not responded as application did not acquire the chip yet.
		/// </summary>
		FallbackSaveToFileFailed = 28,

		/// <summary>
		/// Method finish exception.
		/// </summary>
		UnknownExceptionWhileFinishingMethod = 29,

		/// <summary>
		/// The spot config does not match the serialized ifc.
		/// </summary>
		IfcAndChipSpotsMismatch = 30,

		/// <summary>
		/// Reboot the instrument after a hotel tray is jammed and the user pressed Abort.
		/// </summary>
		RebootInstrumentAfterTrayJam = 31,

		/// <summary>
		/// Target not reached before expiry in WaitForTemperature / SetTemperatureAndWaitFor.
		/// </summary>
		SetTemperatureNotReached = 32,

		/// <summary>
		/// Invalid config value for the displayed buffer selector options. 
		/// </summary>
		InvalidBufferSelectorOptionsConfigValue = 33,

		/// <summary>
		/// Invalid config value when hotel shelf count is must be either 2 or 6.
		/// </summary>
		InvalidHotelShelfCount = 34,

		/// <summary>
		/// Too many different sample tray positions used during a method run.
		/// </summary>
		TooManyTrayPositionsUsedInHotel = 35,

		/// <summary>
		/// Exception in <see cref="Internals.InstrumentCommandActivity"/>
		/// </summary>
		InstrumentCommandActivityException = 36,

		/// <summary>
		/// Exception in initializing IFC handler during instrument initialization.
		/// </summary>
		ExceptionInitializingIfcHandler = 37,

		/// <summary>
		/// Attempt is made to undock a Chip that was never docked by the app or by the method.
		/// </summary>
		UnknownChipUndock = 38,

		/// <summary>
		/// Invalid start argument for PreConcentration callback - MilliVolt parameters incorrect. 
		/// </summary>
		CallbackPreConcentrationInvalidArguments = 39,

		/// <summary>
		/// Invalid <see cref="PlatformReportPointType"/> indicated in PreConcentration callback.
		/// All report points with QCMonitoring comment or titled "RU-pH"or "RU-Running Buffer" must have
		/// Type="Initial" and one more report point with Type="Final". These report point has necessary
		/// information for processing Pre-Concentration information for the assay driver.
		/// </summary>
		CallbackPreConcentrationMissingReportPoints = 40,

		/// <summary>
		/// Generic exception in PreConcentration callback. 
		/// </summary>
		CallbackPreConcentrationException = 41,

		/// <summary>
		/// Invalid args in AimFor callback.
		/// </summary>
		CallbackAimForInvalidArguments = 42,

		/// <summary>
		/// Exception in AimFor callback pulse.
		/// </summary>
		CallbackAimForExceptionInPulse = 43,

		/// <summary>
		/// Invalid number of arguments in text file callback.
		/// </summary>
		CallbackTextFileArgumentCount = 50,

		/// <summary>
		/// The file given to the text file callback was not found.
		/// </summary>
		CallbackTextFileNotFound = 51,

		/// <summary>
		/// Report point access failed in text file callback.
		/// </summary>
		CallbackTextFileRPointAccess = 52,

		/// <summary>
		/// Exception when starting a callback.
		/// </summary>
		CallbackExceptionInStart = 53,

		/// <summary>
		/// Commands cannot be added since no method is running.
		/// </summary>
		CannotAddCommandsNoMethodRunning = 54,

		/// <summary>
		/// Invalid arguments in interactive run callback.
		/// </summary>
		CallbackInteractiveRunInvalidArguments = 55,

		/// <summary>
		/// Exception in interactive run callback.
		/// </summary>
		CallbackInteractiveRunException = 56,

		/// <summary>
		/// Invalid arguments in flow cell finder callback.
		/// </summary>
		CallbackFlowCellFinderInvalidArguments = 57,

		/// <summary>
		/// Flow cell finder callback failed to calculate.
		/// </summary>
		CallbackFlowCellFinderFailedToCalculate = 58,

		/// <summary>
		/// Invalid ifc type in flow cell finder callback.
		/// </summary>
		CallbackFlowCellFinderInvalidIfcType = 59,

		/// <summary>
		/// Water responses differ in flow cell finder callback.
		/// </summary>
		CallbackFlowCellFinderWaterResponsesDiffer = 60,

		/// <summary>
		/// Invalid injection response in flow cell finder callback.
		/// </summary>
		CallbackFlowCellFinderInvalidInjectionResponse = 61,

		/// <summary>
		/// Flow cell finder callback failed to calculate after all attempts.
		/// </summary>
		CallbackFlowCellFinderFailedToCalculateAfterAllAttempts = 62,

		/// <summary>
		/// Invalid first water response in flow cell finder callback.
		/// </summary>
		CallbackFlowCellFinderInvalidWater1Response = 63,

		/// <summary>
		/// Invalid second water response in flow cell finder callback.
		/// </summary>
		CallbackFlowCellFinderInvalidWater2Response = 64,

		/// <summary>
		/// The docked chip has no chip information.
		/// </summary>
		DockedChipHasNoChipInformation = 70,

		/// <summary>
		/// The temperature in the wait for temperature callback could not be parsed.
		/// </summary>
		CallbackWait4TempCouldNotParseTemperature = 71,

		/// <summary>
		/// The ifc manufacture code is not valid.
		/// </summary>
		IfcManufactureCodeNotValid = 72,
	}

	/// <summary>
	/// Describes cause of instrument verification exception.
	/// </summary>
	public enum InstrumentVerificationError
	{
		/// <summary>
		/// Instrument type is different than configured.
		/// </summary>
		WrongInstrumentType,

		/// <summary>
		/// General instrument configuration error.
		/// </summary>
		WrongInstrumentConfiguration,

		/// <summary>
		/// Wrong number of WaterBox units attached.
		/// </summary>
		WrongNumberOfWBUnits,

		/// <summary>
		/// Instrument Controller software version doesn't match configured value.
		/// </summary>
		WrongInstrumentSoftwareVersion,
	}
}
