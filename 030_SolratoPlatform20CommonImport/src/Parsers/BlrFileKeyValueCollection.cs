/*
 * Builds a lookup from key=value lines and offers typed reads of single values, plus an XML
 * rendering of all pairs. Every typed getter goes through GetValue, so a missing key gives null
 * before any parsing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal class BlrFileKeyValueCollection : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly IReadOnlyDictionary<string, string> _dictionary;

        public BlrFileKeyValueCollection(IEnumerable<string> text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            _dictionary = CreateDictionary(text);
        }

        /// <summary>
        /// A null string passes null on, so the other constructor throws ArgumentNullException.
        /// </summary>
        public BlrFileKeyValueCollection(string text) : this(text?.Split('\n'))
        {
        }

        public string GetValue(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            return _dictionary.TryGetValue(key, out var value) ? value : null;
        }

        public double? GetDoubleValue(string key)
        {
            var value = GetValue(key);
            // Uses any number style with the invariant culture; text that does not parse throws
            // FormatException.
            return value == null ? null : double.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        public int? GetIntegerValue(string key)
        {
            var value = GetValue(key);
            return value == null ? null : int.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        public DateTimeOffset? GetDateTimeOffsetValue(string key)
        {
            var value = GetDoubleValue(key);
            // The number is an OLE Automation date whose fraction is the time of day, so 0.5 is
            // noon. The result is marked Local, so the implicit conversion to DateTimeOffset
            // applies the local offset.
            return value == null ? null : DateTime.SpecifyKind(DateTime.FromOADate(value.Value), DateTimeKind.Local);
        }

        public Guid? GetGuid(string key)
        {
            var value = GetValue(key);
            // Invalid GUID text throws FormatException.
            return value == null ? null : new Guid(value);
        }

        public string GetXmlString(string outerName, string innerName)
        {
            // Produces <outer><inner><key>value</key>…</inner></outer>; a key that is not a valid
            // XML name makes XElement throw.
            return new XElement(outerName, new XElement(innerName, _dictionary.Select(p => new XElement(p.Key, p.Value)))).ToString();
        }

        private static IReadOnlyDictionary<string, string> CreateDictionary(IEnumerable<string> text)
        {
            // Splits only at the first '=', so "a=b=c" gives key "a" and value "b=c"; lines
            // without '=' are dropped, and a repeated key throws ArgumentException.
            return text.Select(s => s.Split(new[] {'='}, 2)).Where(p => p.Length > 1).ToDictionary(p => p[0], p => p[1]);
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
