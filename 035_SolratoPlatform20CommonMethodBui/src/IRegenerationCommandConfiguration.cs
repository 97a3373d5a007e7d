/*
 * Pairs a regeneration inject configuration with ParameterRange bounds for the injection volume
 * and the injection flow rate.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IRegenerationCommandConfiguration
    {
        IInjectConfiguration RegenerationInjectConfiguration { get; }
        ParameterRange InjectionVolume { get; }
        ParameterRange InjectionFlowRate { get; }
    }
}
