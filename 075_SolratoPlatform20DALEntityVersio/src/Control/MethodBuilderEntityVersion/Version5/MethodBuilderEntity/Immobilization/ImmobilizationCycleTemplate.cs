/*
 * An immobilization cycle template that reuses CycleTemplate unchanged.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization
{
	public class ImmobilizationCycleTemplate : CycleTemplate
	{
	}
}
