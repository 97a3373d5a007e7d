/*
 * A cycle template subtype with no members of its own; CycleTemplate names it as a known type for
 * serialization.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization
{
    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    
    }
}
