/*
 * Holds a fixed list of alternatives for one argument and returns those that start with the typed
 * prefix, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class GenericAlternativesArgument : IAutoFillArgument
    {
        public List<string> Alternatives { get; }

        public GenericAlternativesArgument(IEnumerable<string> alternatives)
        {
            Alternatives = alternatives.ToList();
        }

        public GenericAlternativesArgument(string listOrAlternatives)
        {
            // Commas, semicolons, spaces and line breaks all separate entries, e.g. 'on, off;auto'
            // gives on, off and auto.
            Alternatives = new List<string>(listOrAlternatives.Split(new[] { ',',';',' ','\n','\r' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            return Alternatives.Where(a => a.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase));
        }
    }
}
