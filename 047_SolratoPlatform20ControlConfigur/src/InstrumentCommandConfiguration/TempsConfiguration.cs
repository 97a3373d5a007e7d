/*
 * Carries two ParameterRange values, TempRange and TempTrayRange, set once in the constructor and
 * exposed read-only through ITempsConfiguration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class TempsConfiguration : ITempsConfiguration
    {
        public TempsConfiguration(ParameterRange tempRange, ParameterRange tempTrayRange)
        {
            TempRange = tempRange;
            TempTrayRange = tempTrayRange;
        }
        
        public ParameterRange TempRange { get; private set; }

        public ParameterRange TempTrayRange { get; private set; }
    }
}
