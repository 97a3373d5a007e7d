/*
 * Injection modes with implicit values 0 to 2, HighPerformance first.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    public enum InjectionType
    {
        HighPerformance,
        LowSampleConsumption,
        CleanScreen
    }
}
