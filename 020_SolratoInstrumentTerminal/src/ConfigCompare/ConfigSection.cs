/*
 * Holds one configuration section: its name, the comment before it, its header line in the file
 * and its keys. The keys are kept in file order in Keys and by name, ignoring case, in a lookup
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace Solrato.InstrumentTerminal.ConfigCompare
{
    public class ConfigSection : IComparable<ConfigSection>
    {
        public bool IsUsed { get; set; }
        /// <summary>
        /// The zero-based line of the section header, which key line indexes are relative to.
        /// </summary>
        public int LineIndexInFile { get; private set; }
        /// <summary>
        /// The Name of the section. (example [Settings])
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// The comment of the section.
        /// </summary>
        public string Comment { get; private set; }
        /// <summary>
        /// Only keys added through AddKey are indexed; with duplicate key names, Keys holds every
        /// entry but the lookup points to the last one.
        /// </summary>
        private Dictionary<string, ConfigKey> _keyLookup = new Dictionary<string, ConfigKey>(StringComparer.OrdinalIgnoreCase);
        public List<ConfigKey> Keys = new List<ConfigKey>();
        public ConfigSection(string sectionName, string commentBefore, int lineIndexInFile)
        {
            Name = sectionName;
            Comment = commentBefore;
            LineIndexInFile = lineIndexInFile;
        }
        public ConfigSection()
        {
            Name = "";
            Comment = "";
        }

        public void AddCommentAtEnd(string comment, int lineIndexInSection)
        {
            // The trailing comment is stored as a key with an empty name and value, so it keeps
            // its place in Keys but stays out of the lookup.
            Keys.Add(new ConfigKey("", "", comment, lineIndexInSection));
        }
        /// <summary>
        /// Adds the key.
        /// </summary>
        /// <param name="key"></param>
        public void AddKey(ConfigKey key)
        {
            this.Keys.Add(key);
            _keyLookup[key.Key] = key;
        }

        internal void AppendComment(string comment)
        {
            // A blank comment leaves the current comment unchanged; a non-blank one becomes the
            // section comment, replacing the earlier text.
            if (string.IsNullOrWhiteSpace(comment))
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(Comment))
            {
                Comment += Environment.NewLine;
            }
            Comment = comment;
        }

        public bool TryGetKey(string keyName, out ConfigKey key)
        {
            return _keyLookup.TryGetValue(keyName, out key);
        }

        public int CompareTo(ConfigSection other)
        {
            // Ordinal comparison ignoring case, used by ConfigFile.Sort.
            return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
