using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	/// <summary>
	/// Values must not be changed as it is stored in DB!
	/// New curve types must increment one
	/// </summary>
	public enum CurveType : Int16
	{
		/// <summary>
		/// Values are hex. Generic 0x012 is 18, Rmin is 21, Dip is 22 and SensorgramOther is 24, so
		/// the next type takes 25.
		/// </summary>
		None = 0x000,
		Sensorgram = 0x001,
		Temperature = 0x002,
		Generic = 0x012,
		Rmin = 0x015,
		Dip = 0x016,
		SensorgramReferenceSubtracted = 0x17,		// Marked sensorgram without calibration
		SensorgramOther = 0x18						// References(not reference subtracted) and replicates without calibration,
	}
}
