/*
 * Byte-backed sensorgram feature code; the only member is Normalization, value 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
	public enum SensorgramFeatureEntityValue : byte
	{
		Normalization = 0
	}
}
