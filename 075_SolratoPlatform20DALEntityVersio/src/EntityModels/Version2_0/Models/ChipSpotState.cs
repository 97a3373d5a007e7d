using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	/// <summary>
	/// Possible states of a chipSpot.
	/// Values must not be changed as it is stored in DB!
	/// New values must increment one
	/// </summary>
	public enum ChipSpotState: byte
	{
		/// <summary>
		/// Byte storage caps codes at 255. The next new state takes 8, after Aborted.
		/// </summary>
		None = 0,
		Unused = 1,
		Active = 2,
		Reference = 3,
		ActivatedDeactivated = 4,
		Unmodified = 5,

		Undefined = 6,

		Aborted = 7 // valid state of the spot after an abort
	}
}
