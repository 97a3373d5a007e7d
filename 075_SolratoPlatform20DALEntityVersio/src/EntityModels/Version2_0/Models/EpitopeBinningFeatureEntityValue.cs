/*
 * Byte-backed enum with one member, EvaluationItem, explicitly fixed at 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	public enum EpitopeBinningFeatureEntityValue : byte
	{
		EvaluationItem = 0
	}
}
