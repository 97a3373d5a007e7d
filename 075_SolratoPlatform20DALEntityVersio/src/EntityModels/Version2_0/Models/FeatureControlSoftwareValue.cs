/*
 * Byte-backed feature codes with explicit values, from Base at 0 to Dilution at 6.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	public enum FeatureControlSoftwareValue : byte
	{
		Base = 0,
		RMaxControl = 1,
		CleanScreen = 2,
		Calibration = 3,
		ChannelNormalization = 4,
		DualCommand = 5,
		Dilution = 6
	}
}
