/*
 * Looks up per-injection texts by name. A null name, a missing name or, for the numeric read, text
 * that is not an invariant-culture short gives null instead of an exception.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal class InjectionValues
    {
        private readonly IReadOnlyDictionary<string, string> _map;

        public InjectionValues(IReadOnlyDictionary<string, string> map)
        {
            _map = map;
        }

        public string GetTextValue(string injectionName)
        {
            return injectionName != null && _map.TryGetValue(injectionName, out var text) ? text : null;
        }

        public short? GetNumericValue(string injectionName)
        {
            return injectionName == null || !_map.TryGetValue(injectionName, out var text) || !short.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? null : value;
        }
    }
}
