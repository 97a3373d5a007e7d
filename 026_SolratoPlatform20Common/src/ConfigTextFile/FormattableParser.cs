/*
 * Three IParser implementations convert config text to values and back. FormattableParser gives
 * the invariant culture to both the supplied parse function and IFormattable.ToString, so the text
 * reads the same whatever the machine culture is. StringParser passes text through unchanged, and
 * BoolParser uses bool.Parse.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Common.ConfigTextFile
{
    internal class FormattableParser<TData> : IParser<TData>
        where TData : IFormattable
    {
        public FormattableParser(Func<string, IFormatProvider, TData> parser)
        {
            Parser = parser ?? throw new ArgumentNullException(nameof(parser));
        }

        public Func<string, IFormatProvider, TData> Parser { get; }

        public TData Parse(string str)
        {
            return Parser.Invoke(str, CultureInfo.InvariantCulture);
        }

        public string ToString(TData data)
        {
            // A null format selects the type's general format, so with the invariant culture a
            // double 1.5 is written as "1.5", never "1,5".
            return data.ToString(null, CultureInfo.InvariantCulture);
        }
    }

    internal class StringParser : IParser<string>
    {
        public string Parse(string str)
        {
            return str;
        }

        public string ToString(string data)
        {
            return data;
        }
    }

    internal class BoolParser : IParser<bool>
    {
        public bool Parse(string str)
        {
            return bool.Parse(str);
        }

        public string ToString(bool data)
        {
            return data.ToString(CultureInfo.InvariantCulture);
        }
    }

}
