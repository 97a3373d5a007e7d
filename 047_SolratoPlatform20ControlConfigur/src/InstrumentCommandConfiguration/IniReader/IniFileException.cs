/*
 * Exception for INI parse and lookup failures; it keeps the section, the key or key=value text and
 * the bare message, and builds a two-line Message from them.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration.IniReader
{
    public class IniFileException : Exception
    {
        /// <summary>
        /// Generate an exception with the specified message.
        /// </summary>
        public IniFileException(string sectionName, string keyValue, string message)
            : base(string.Format(CultureInfo.InvariantCulture, "[{0}]{1}\r\n  {2}", sectionName, keyValue, message))
        {
            Section = sectionName;
            KeyValue = keyValue;
            ErrorMessage = message;
        }


        /// <summary>
        /// Generate an exception with the specified message.
        /// </summary>
        public IniFileException(string sectionName, string key, string value, string message)
            : base(string.Format(CultureInfo.InvariantCulture, "[{0}]{1}={2}\r\n  {3}", sectionName, key, value, message))
        {
            Section = sectionName;
            KeyValue = string.Format(CultureInfo.InvariantCulture, "{0}={1}", key, value);
            ErrorMessage = message;
        }

        public string Section { get; private set; }
        public string KeyValue { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}
