/*
 * Completes status names by running 'Status -i' with the typed prefix plus '*' and keeping the
 * part before '=' of each answer line.
 */
using System.Collections.Generic;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class StatusArgument : IAutoFillArgument
    {
        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            return runCache.RunAndExtractKeys("Status -i " + requiredPrefix + "*");
        }
    }
}
