/*
 * Completes usage log entries by running a SHELL UsageLog query with the typed prefix plus '*' and
 * keeping the key part of each line.
 */
using System.Collections.Generic;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class UsageLogArgument : IAutoFillArgument
    {
        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            return runCache.RunAndExtractKeys("SHELL -i UsageLog %E{RH_SHELL} " + requiredPrefix + "*");
        }
    }
}
