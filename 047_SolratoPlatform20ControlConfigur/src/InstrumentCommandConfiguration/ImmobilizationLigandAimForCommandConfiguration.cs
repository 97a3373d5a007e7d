/*
 * Holds the settings for the ligand "aim for" immobilization: a mix configuration, inject
 * configurations for pulse preparation and for the pulse itself, a target-level range and an
 * aim-for volume. All are get-only and are set in the constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class ImmobilizationLigandAimForCommandConfiguration : IImmobilizationLigandAimForCommandConfiguration
    {
        /// <summary>
        /// aimForVolume is a single int rather than a range, and it comes before
        /// targetLevelParameterRange in the parameter list.
        /// </summary>
        public ImmobilizationLigandAimForCommandConfiguration(IMixCommandConfiguration mix,
            IInjectConfiguration injectPulsePreparation, IInjectConfiguration injectPulse, int aimForVolume, 
            ParameterRange targetLevelParameterRange)
        {
            Mix = mix;
            InjectPulsePreparation = injectPulsePreparation;
            InjectPulse = injectPulse;
            TargetLevelParameterRange = targetLevelParameterRange;
            AimForVolume = aimForVolume;
        }

        public IMixCommandConfiguration Mix { get; }
        public IInjectConfiguration InjectPulsePreparation { get; }
        public IInjectConfiguration InjectPulse { get; }
        public int AimForVolume { get; }
        public ParameterRange TargetLevelParameterRange { get; }
    }

}
