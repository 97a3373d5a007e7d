/*
 * Injection kinds: HighPerformance is 0 and so the default, CleanScreen is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity
{
	public enum InjectionType
	{
		HighPerformance,
		LowSampleConsumption,
		CleanScreen
	}
}
