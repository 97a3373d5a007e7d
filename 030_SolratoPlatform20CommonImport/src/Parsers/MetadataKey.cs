/*
 * Matches candidate names ordinally against a key name that may carry a suffix. A candidate
 * matches when it equals Name or when candidate plus Suffix does, so Name "Conc_#2" with Suffix
 * "_#2" matches "Conc".
 */
using System;
using System.Linq;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal class MetadataKey
    {
        public string Name { get; }

        public string Suffix { get; }

        public MetadataKey(string name, string suffix)
        {
            Name = name;
            Suffix = suffix;
        }

        public bool Equals(string name)
        {
            return string.Equals(name, Name, StringComparison.Ordinal) || string.Equals(name + Suffix, Name, StringComparison.Ordinal);
        }

        public bool EqualsAny(params string[] names)
        {
            return names.Any(Equals);
        }
    }
}
