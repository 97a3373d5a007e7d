/*
 * Combines a mix configuration and the inject configurations for pulse preparation and for the
 * pulse itself. It adds an integer AimForVolume and a target-level range.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IImmobilizationLigandAimForCommandConfiguration
    {
        IMixCommandConfiguration Mix { get; }
        IInjectConfiguration InjectPulsePreparation { get; }
        IInjectConfiguration InjectPulse { get; }
        int AimForVolume { get; }
        ParameterRange TargetLevelParameterRange { get; }
    }
}
