namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization
{

    /// <summary>
    /// Valid cycle for Immobilization Method.
    /// </summary>
    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    }
}
