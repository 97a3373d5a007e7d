/*
 * Immobilization step kinds: Default is 0, ContactTime 1 and AimFor 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization
{
	public enum ImmobilizationStepType
	{
		Default,
		ContactTime,
		AimFor
	}
}
