/*
 * A CycleTemplate subclass with no members of its own; its command list is inherited.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization
{
    public class ImmobilizationCycleTemplate : CycleTemplate 
    {
    }
}
