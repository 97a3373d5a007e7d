/*
 * CycleTemplate subtype with no members and no data contract attributes.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
	public class ImmobilizationCycleTemplate : CycleTemplate
	{
	}
}
