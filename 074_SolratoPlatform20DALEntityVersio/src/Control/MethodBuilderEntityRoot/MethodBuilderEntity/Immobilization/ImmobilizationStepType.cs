/*
 * Three immobilization step kinds; Default has value zero and is what an unset field holds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
    public enum ImmobilizationStepType
    {
        Default,
        ContactTime,
        AimFor
    }
}
