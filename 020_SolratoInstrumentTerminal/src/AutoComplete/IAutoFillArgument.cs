/*
 * Supplies candidate strings for one argument from context, prefix and run cache.
 */
using System.Collections.Generic;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    interface IAutoFillArgument
    {
        IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache);
    }
}
