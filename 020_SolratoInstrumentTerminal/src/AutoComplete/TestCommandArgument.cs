/*
 * Completes test names from the help text of 'Test -?', which is fetched through the shared cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class TestCommandArgument : IAutoFillArgument
    {
        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            // Lines up to and including the one ending in 'available:' are skipped, so no such
            // line means no alternatives; the rest is split on commas, spaces and tabs into names.
            var lines = runCache.Run("Test -?").SkipWhile(l => !l.Trim().EndsWith("available:", StringComparison.OrdinalIgnoreCase)).Skip(1).ToList();
            var items = new List<string>();
            var deliminator = new[] {',', ' ', '\t'};
            foreach (var line in lines)
            {
                items.AddRange(line.Split(deliminator, StringSplitOptions.RemoveEmptyEntries));
            }

            return items.Where(t => t.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase));
        }
    }
}
