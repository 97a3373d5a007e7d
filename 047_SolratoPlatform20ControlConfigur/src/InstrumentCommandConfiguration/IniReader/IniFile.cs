/*
 * Holds the result of one IniFileReader.Read call: the sections in file order, a lookup by section
 * name, and the load problems collected as messages instead of being thrown.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration.IniReader
{
    internal class IniFile
    {
        /// <summary>
        /// Returns a new list on each call, so callers can't add or remove sections, though the
        /// IniSection objects inside are shared.
        /// </summary>
        public List<IniSection> Sections
        {
            get { return new List<IniSection>(_sectionList); }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so a caller's changes are seen by every later use
        /// of the property.
        /// </summary>
        public List<string> LoadErrors { get { return _errors; } }

        public IniFile(List<IniSection> sections, Dictionary<string, IniSection> sectionLookup, List<string> errors)
        {
            _sectionList = sections;
            _sectionLookup = sectionLookup;
            _errors = errors;
        }

        /// <summary>
        /// Matching uses the comparer of the dictionary passed in; IniFileReader passes an ordinal,
        /// case-insensitive one that holds the later section for a repeated name.
        /// </summary>
        public bool TryGetSection(string name, out IniSection returnedSection)
        {
            return _sectionLookup.TryGetValue(name, out returnedSection);
        }

        private readonly List<IniSection> _sectionList;
        private readonly Dictionary<string, IniSection> _sectionLookup;
        private readonly List<string> _errors;
    }
}
