/*
 * Pairs the enhancement inject configuration with ParameterRange bounds for the injection volume
 * and the injection flow rate.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IEnhancementCommandConfiguration
    {
        IInjectConfiguration EnhancementInjectConfiguration { get; }
        ParameterRange InjectionVolume { get; }
        ParameterRange InjectionFlowRate { get; }
    }
}
