/*
 * Pairs one inject configuration with ParameterRange bounds for injection volume, flow rate,
 * repetitions, deposition solution volume and incubation time.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IInjectAndEluteCommandConfiguration
    {
        IInjectConfiguration InjectAndEluteInjectionConfiguration { get; }
        ParameterRange InjectionVolume { get; }
        ParameterRange InjectionFlowRate { get; }
        ParameterRange Repetitions { get; }
        ParameterRange DepositionSolutionVolume { get; }
        ParameterRange IncubationTime { get; }
    }
}
