using System;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Exception thrown when an iniFile is badly constructed.
    /// </summary>
    public class IniFileException : Exception
    {
        /// <summary>
        /// Section that had the error, if known.
        /// </summary>
        public string Section { get; private set; }
        /// <summary>
        /// Bad key that had the error, if known
        /// </summary>
        public string KeyValue { get; private set; }
        /// <summary>
        /// The error string.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Create an exception
        /// </summary>
        /// <param name="sectionName">Name of section with error, if known</param>
        /// <param name="keyValue">key with error, if known</param>
        /// <param name="message">Textual explanation of the error</param>
        public IniFileException(string sectionName, string keyValue, string message)
            : base(string.Format(CultureInfo.InvariantCulture, "[{0}]{1}\r\n  {2}", sectionName, keyValue, message))
        {
            // Section and keyValue may be null; the message formatting then shows them as empty.
            Section = sectionName;
            KeyValue = keyValue;
            ErrorMessage = message;
        }

        /// <summary>
        /// Create an exception
        /// </summary>
        /// <param name="sectionName">Name of section with error, if known</param>
        /// <param name="key">key name  with error, if known</param>
        /// <param name="value">key value with error, if known</param>
        /// <param name="message">Textual explanation of the error</param>
        public IniFileException(string sectionName, string key, string value, string message)
            : base(string.Format(CultureInfo.InvariantCulture, "[{0}]{1}={2}\r\n  {3}", sectionName, key, value, message))
        {
            Section = sectionName;
            // Stores the combined "key=value" form, so KeyValue has the same shape with either
            // constructor.
            KeyValue = string.Format(CultureInfo.InvariantCulture, "{0}={1}", key, value);
            ErrorMessage = message;
        }
    }
}
