namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Contains the default set of commands (injects and washes) for immobilization methods.
    /// </summary>
    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    }
}
