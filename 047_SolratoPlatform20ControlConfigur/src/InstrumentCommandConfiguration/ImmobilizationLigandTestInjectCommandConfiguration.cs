/*
 * Holds the settings for the ligand test-inject immobilization: a mix configuration and the ligand
 * inject configuration, both set once in the constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class ImmobilizationLigandTestInjectCommandConfiguration : IImmobilizationLigandTestInjectCommandConfiguration
    {
        public IMixCommandConfiguration Mix { get; }
        public IInjectConfiguration LigandConfiguration { get; }

        public ImmobilizationLigandTestInjectCommandConfiguration(IMixCommandConfiguration mix, IInjectConfiguration ligandConfiguration)
        {
            Mix = mix;
            LigandConfiguration = ligandConfiguration;
        }
    }
}
