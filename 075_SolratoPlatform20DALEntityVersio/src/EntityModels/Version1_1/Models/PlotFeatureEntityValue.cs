/*
 * Byte-backed plot feature codes, from GroupingChannelVsChannel at 0 to
 * BoundariesBindingLevelScreenCutOff at 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
	public enum PlotFeatureEntityValue : byte
	{
		GroupingChannelVsChannel = 0,
		AdjustmentsBlankSubtraction = 1,
		BoundariesBindingLevelScreenCutOff = 2
	}
}
