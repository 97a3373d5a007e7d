/*
 * Writes CSV fields asynchronously to a StreamWriter, using the given culture's list separator and
 * formatting numbers and booleans in that culture. Callers write each value, call WriteSeparator
 * between fields and WriteLine to end a row; no field is ever quoted.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers
{
    internal sealed class CsvWriter
    {
        private readonly StreamWriter _writer;
        private readonly CultureInfo _cultureInfo;
        private readonly char _separator;
        private readonly char _replacement;

        public CsvWriter(StreamWriter writer, CultureInfo cultureInfo)
        {
            _writer = writer;
            _cultureInfo = cultureInfo;
            // Only the first character of the culture's list separator is used; an empty separator
            // yields the default char.
            _separator = cultureInfo.TextInfo.ListSeparator.FirstOrDefault();
            // Because fields are not quoted, text values have the separator swapped for this
            // character: with ';' as separator, "a;b" is written as "a,b".
            _replacement = _separator == ',' ? ';' : ',';
        }

        public async Task Write(string value)
        {
            // A null string reaches WriteAsync as null and so writes nothing, leaving an empty
            // field.
            await _writer.WriteAsync(value?.Replace(_separator, _replacement));
        }

        public async Task Write(bool value)
        {
            await _writer.WriteAsync(value.ToString(_cultureInfo));
        }

        public async Task Write(float value)
        {
            // The "R" round-trip format keeps enough digits for the float to parse back to the
            // same value.
            await _writer.WriteAsync(value.ToString("R", _cultureInfo));
        }

        public async Task Write(int value)
        {
            await _writer.WriteAsync(value.ToString(_cultureInfo));
        }

        public async Task WriteLine()
        {
            await _writer.WriteLineAsync();
        }

        /// <summary>
        /// Writes the separator only when condition is true, for example so that a row's first
        /// field gets no leading separator.
        /// </summary>
        public async Task WriteSeparator(bool condition)
        {
            if (condition)
            {
                await _writer.WriteAsync(_separator);
            }
        }
    }
}
