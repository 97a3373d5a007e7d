namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
	/// <summary>
	/// Cycle template for explicit method type immobilization
	/// </summary>
	public class ImmobilizationCycleTemplate:CycleTemplate
	{

	}
}
