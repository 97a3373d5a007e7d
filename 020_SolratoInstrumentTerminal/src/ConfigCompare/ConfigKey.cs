/*
 * Represents one key/value line of a configuration section, together with the comment text above
 * it and its line offset within the section. Keys are ordered by name, ignoring case.
 */
using System;

namespace Solrato.InstrumentTerminal.ConfigCompare
{
    public class ConfigKey : IComparable<ConfigKey>
    {
        public bool IsUsed { get; set; }
        public int LineIndexInSection { get; private set; }
        public string Key { get; private set; }
        public string Value { get; private set; }
        /// <summary>
        /// This is the comment above a config key.
        /// </summary>
        public string CommentBefore { get; private set; }

        public ConfigKey()
        {
            Key = "";
            Value = "";
        }
        public ConfigKey(string key, string value, string commentBefore, int lineIndexInSection)
        {
            this.Key = key;
            this.Value = value;
            this.CommentBefore = commentBefore;
            this.LineIndexInSection = lineIndexInSection;
        }

        /// <summary>
        /// With ignoreSpaces the key and value are trimmed, and with ignoreValueCase the value is
        /// lowercased using the current culture; e.g. ' Port' and ' ON ' with both flags give
        /// 'Port' and 'on'.
        /// </summary>
        public ConfigKey(string key, string value, string commentBefore, int lineIndexInSection, bool ignoreSpaces, bool ignoreValueCase)
        {
            if (ignoreSpaces)
            {
                key = key.Trim();
                value = value.Trim();
            }
            if (ignoreValueCase)
            {
                value = value.ToLower();
            }
            this.Key = key;
            this.Value = value;
            this.CommentBefore = commentBefore;
            this.LineIndexInSection = lineIndexInSection;
        }
     
        public void AppendComment(string comment)
        {
            // A newline separator is added only when a non-blank comment already exists.
            if (!string.IsNullOrWhiteSpace(CommentBefore))
            {
                CommentBefore += Environment.NewLine;
            }
            CommentBefore += comment;
        }

        public int CompareTo(ConfigKey other)
        {
            // Ordinal comparison ignoring case, so the empty Key of a trailing comment entry sorts
            // before named keys.
            return string.Compare(Key, other.Key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
