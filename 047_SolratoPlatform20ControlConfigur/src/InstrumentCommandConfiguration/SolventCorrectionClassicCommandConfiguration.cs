/*
 * Holds two inject configurations for the classic solvent correction command, one for regular
 * injections and a separate one for the last, both fixed at construction.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class SolventCorrectionClassicCommandConfiguration : ISolventCorrectionClassicCommandConfiguration
    {
        public SolventCorrectionClassicCommandConfiguration(IInjectConfiguration regularInject, IInjectConfiguration lastInject)
        {
            RegularInject = regularInject;
            LastInject = lastInject;
        }

        public IInjectConfiguration RegularInject { get; private set; }

        public IInjectConfiguration LastInject { get; private set; }
    }
}
