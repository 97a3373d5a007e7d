/*
 * Three injection kinds: HighPerformance 0, LowSampleConsumption 1, CleanScreen 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    public enum InjectionType
    {
        HighPerformance,
        LowSampleConsumption,
        CleanScreen
    }
}
