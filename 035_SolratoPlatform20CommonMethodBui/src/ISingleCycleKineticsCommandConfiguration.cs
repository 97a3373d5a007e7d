/*
 * Splits the inject settings into first, middle and last injections. One set of ranges covers
 * volume, flow rate and both dissociation times.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface ISingleCycleKineticsCommandConfiguration
    {
        IInjectConfiguration FirstInject { get; }
        IInjectConfiguration MiddleInjects { get; }
        IInjectConfiguration LastInject { get; }
        ParameterRange InjectionVolume { get; }
        ParameterRange InjectionFlowRate { get; }
        ParameterRange DissociationTimeRange { get; }
        ParameterRange Dissociation10And40HzTimeRange { get; }
    }
}
