// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Common.Validation
{
	/// <summary>
	/// Default means no problem found.
	/// </summary>
	public enum VolumeValidationProblemType
	{
		Default,

		/// <summary>
		/// The volume is too high. 
		/// </summary>
		VolumeTooHigh,

		/// <summary>
		/// The volume is too low.
		/// </summary>
		VolumeTooLow,

		/// <summary>
		/// The mix volume is too high.
		/// </summary>
		MixVolumeTooHigh,

		/// <summary>
		/// The mix volume is too low.
		/// </summary>
		MixVolumeTooLow,

		/// <summary>
		/// The total volume is too high.
		/// </summary>
		TotalVolumeTooHigh,

		/// <summary>
		/// The total volume is too low.
		/// </summary>
		TotalVolumeTooLow,

		/// <summary>
		/// The volume text could not be read.
		/// </summary>
		SyntaxError,

		/// <summary>
		/// Other names callers use for the same problems; the ABA volume is the total volume of
		/// its three phases.
		/// </summary>
		None = Default,
		Valid = Default,
		TooLargeVolume = VolumeTooHigh,
		TooSmallVolume = VolumeTooLow,
		MixTooLargeVolume = MixVolumeTooHigh,
		MixTooSmallVolume = MixVolumeTooLow,
		AbaTooLargeVolume = TotalVolumeTooHigh,
		AbaTooSmallVolume = TotalVolumeTooLow
	}
}
