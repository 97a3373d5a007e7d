/*
 * Cycle template for immobilization that adds nothing to CycleTemplate.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    }
}
