/*
 * Immobilization cycle template that adds no members and reuses the command list of CycleTemplate.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization
{
	public class ImmobilizationCycleTemplate : CycleTemplate
	{
	}
}
