/*
 * One section entry: an optional name, its text content, and a HasBeenUsed flag that section
 * lookups set so keys nobody read can be reported.
 */
using System;
using System.Text;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration.IniReader
{
    internal class IniKey
    {
        private readonly string _name;
        private readonly string _content;
        /// <summary>
        /// Public field written by IniSection lookups; both constructors start it as false.
        /// </summary>
        public bool HasBeenUsed;

        public string Name { get { return _name; } }
        public string Content { get { return _content; } }

        public IniKey(string name, string content)
        {
            _name = name;
            _content = content;
            HasBeenUsed = false;
        }

        public IniKey(string definitionLine)
        {
            HasBeenUsed = false;
            // Examples: "a=b" gives name a and content b; "a=" gives name a and empty content;
            // "=b" leaves the name null with content "=b"; "abc" leaves the name null with content
            // "abc".
            var sides = definitionLine.Split(EqualCharacterArray, 2, StringSplitOptions.RemoveEmptyEntries);

            if (sides.Length == 2)
            {
                _name = sides[0];
                _content = sides[1];
            }
            else if (definitionLine.EndsWith("=", StringComparison.Ordinal))
            {
                _name = sides[0];
                _content = "";
            }
            else
            {
                _content = definitionLine;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // A null or whitespace name writes only the content, so a nameless line is written
            // back as it was stored.
            if (!string.IsNullOrWhiteSpace(_name))
            {
                sb.Append(_name);
                sb.Append('=');
            }
            sb.Append(_content);
            return sb.ToString();
        }

        private static readonly char[] EqualCharacterArray = "=".ToCharArray();
    }
}
