/*
 * Injection modes. The run summary lists the mode only when it is not HighPerformance.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public enum InjectionType
    {
        HighPerformance,
        LowSampleConsumption,
        CleanScreen
    }
}
