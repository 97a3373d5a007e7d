/*
 * Lists injection modes, numbered implicitly: HighPerformance is 0, LowSampleConsumption is 1 and
 * CleanScreen is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
    public enum InjectionType
    {
        HighPerformance,
        LowSampleConsumption,
        CleanScreen
    }
}
