/*
 * Lists immobilization step kinds: Default is 0, ContactTime is 1 and AimFor is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization
{
	public enum ImmobilizationStepType
	{
		Default,
		ContactTime,
		AimFor
	}
}
