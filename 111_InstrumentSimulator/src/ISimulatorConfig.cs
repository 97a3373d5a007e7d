using InstrumentSimulator.Model;

namespace InstrumentSimulator
{
	/// <summary>
	/// Instrument identity and user-adjustable simulator settings.
	/// </summary>
	public interface ISimulatorConfig
	{
		/// <summary>
		/// Instrument type ID.
		/// </summary>
		InstrumentTypeId InstrumentTypeId { get; }

		/// <summary>
		/// Instrument type value.
		/// </summary>
		string InstrumentType { get; }

		/// <summary>
		/// The firmware package filename
		/// </summary>
		string FirmwarePackageFileName { get; }

		/// <summary>
		/// The firmware version
		/// </summary>
		string FirmwareVersion { get; }

		/// <summary>
		/// Unique IF install fingerprint used to detect IF installs
		/// </summary>
		string InstallFingerPrint { get; }

		/// <summary>
		/// Currently active options mask
		/// </summary>
		int? BufferSelectorOptions { get; set; }

		/// <summary>
		/// Sits on upper shelf
		/// </summary>
		bool ReagAOnUpperShelf { get; set; }

		/// <summary>
		/// Sits on lower shelf
		/// </summary>
		bool ReagAOnLowerShelf { get; set; }

		/// <summary>
		/// Sets the user preference for automatically locking/unlocking reagent rack based on priming
		/// </summary>
		bool LockAndChangeRackAutomatically { get; set; }
	}
}
