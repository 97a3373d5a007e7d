/*
 * Cycle template for immobilization that adds nothing, reusing CycleTemplate's command list under
 * its own type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization
{
    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    }
}
