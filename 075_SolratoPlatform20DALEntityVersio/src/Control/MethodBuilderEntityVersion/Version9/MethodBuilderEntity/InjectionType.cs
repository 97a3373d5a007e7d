/*
 * Injection kinds; HighPerformance is 0 and is the default, then LowSampleConsumption and
 * CleanScreen.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    public enum InjectionType
    {
        HighPerformance,
        LowSampleConsumption,
        CleanScreen
    }
}
