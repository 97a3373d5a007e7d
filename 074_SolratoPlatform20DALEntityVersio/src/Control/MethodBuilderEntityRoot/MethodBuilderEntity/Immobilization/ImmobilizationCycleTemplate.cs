/*
 * Cycle template subtype adding no members; CycleTemplate lists it as known.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
	public class ImmobilizationCycleTemplate : CycleTemplate
	{
	}
}
