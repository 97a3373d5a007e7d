using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Exit code list info
    /// </summary>
    public class ExitCodeListInfo
    {
        /// <summary>
        /// Gets file name
        /// </summary>
        public string FileName { get; private set; }
        /// <summary>
        /// Gets the built for string<br/>
        /// ex. "Elenium"
        /// </summary>
        public string BuiltFor { get; private set; }
        /// <summary>
        /// Gets the instrument types<br/>
        /// concatenated by ';'.
        /// ex. "Charlie", "Diana", "Movie"<br/>
        /// will be appended to the <see cref="BuiltFor"/> format
        /// </summary>
        public string[] InstrumentTypes { get; private set; }
        /// <summary>
        /// Gets the version string<br/>
        /// Format: [1-9]\d*\.\d+\.\d+\.\d+
        /// </summary>
        public string VersionString { get; private set; }
        /// <summary>
        /// Gets the date string<br/>
        /// ex. 21-Dec-2009
        /// </summary>
        public string DateString { get; private set; }
        /// <summary>
        /// Gets the version parsed from the given <see cref="VersionString"/>
        /// </summary>
        public Version Version { get; private set; }
        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        public bool IsValid { get; private set; }
        /// <summary>
        /// Gets a value indicating whether the given file was invalid<br/>
        /// if true, the <see cref="ErrorMessage"/> field should be filled with further information.
        /// </summary>
        public bool IsErrorMessage { get; private set; }
        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string ErrorMessage { get; private set; }

        private static readonly Regex _matcher = new Regex(
            @"Built for:\s*([^\r\n]*)\s*Version:\s*(\d+\.\d+\.\d+\.\d+)\s*Date:\s*([^\r\n]*)",
            RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled
        );
        /// <summary>
        /// The header must start a line. Only the single line after it is read as the type list.
        /// </summary>
        private static readonly Regex _instrumentTypesRegex = new Regex(
            @"^Instrument\s+Types:\s*(\n|\r|\r\n)\s*([^\r\n]*)",
            RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled
        );
        /// <summary>
        /// Splits on ';' or ',' and drops surrounding blanks. For example "Charlie; Diana ,Movie"
        /// gives Charlie, Diana and Movie.
        /// </summary>
        private static readonly Regex _instrumentTypesSplitterRegex = new Regex(
            @"\s*[;,]\s*",
            RegexOptions.Singleline | RegexOptions.CultureInvariant | RegexOptions.Compiled
        );

        /// <summary>
        /// Initializes a new instance of the <see cref="ExitCodeListInfo"/> class.
        /// </summary>
        /// <param name="fileName">File name of exit code list.</param>
        public ExitCodeListInfo(string fileName)
        {
            FileName = fileName;

            IsErrorMessage = false;
            ErrorMessage = "";

            // Read all file
            string fileData = File.ReadAllText(fileName, System.Text.Encoding.GetEncoding(1252));

            // check built for
            Match match = _matcher.Match(fileData);
            if (!match.Success)
            {
                BuiltFor = "";
                VersionString = "0.0.0.1";
                Version = new Version(0, 0, 0, 1);
                IsValid = false;

                InstrumentTypes = new string[0];
            }
            else
            {
                IsValid = true;
            }

            BuiltFor = match.Groups[1].Value;

            // Check version
            if (match.Groups[2].Success)
            {
                VersionString = match.Groups[2].Value;
                // The regex allows only four dot-separated digit groups, which is the form
                // Version.Parse accepts.
                Version = Version.Parse(VersionString);
            }
            else
            {
                VersionString = "0.0.0.1";
                Version = new Version(0, 0, 0, 1);
            }
            DateString = match.Groups[3].Success
                ? match.Groups[3].Value
                : "#Unknown";


            // does the file have the typevariable
            match = _instrumentTypesRegex.Match(fileData);
            if (match.Success)
            {
                string values = match.Groups[2].Value;
                var arr = _instrumentTypesSplitterRegex.Split(values).ToList();
                // BuiltFor is always added as a type. For example "Charlie;Diana" built for
                // "Elenium" matches Charlie, Diana and Elenium.
                arr.Add(BuiltFor);
                InstrumentTypes = arr.ToArray();
            }
            else
            {
                InstrumentTypes = new[] {BuiltFor};
            }
        }

        /// <summary>
        /// Leaves FileName, InstrumentTypes and the version properties null. Used for instances
        /// that only carry an error message.
        /// </summary>
        public ExitCodeListInfo()
        {
            IsValid = false;
            IsErrorMessage = false;
        }

        public static ExitCodeListInfo CreateErrorMessage(string errorMessage)
        {
            return new ExitCodeListInfo
            {
                ErrorMessage = errorMessage,
                IsErrorMessage = true,
                IsValid = false
            };
        }

        public bool IsMatch(string instrumentType)
        {
            if (String.IsNullOrWhiteSpace(instrumentType))
                return true; // no instrument type requested. Everything has the right one
            // Type names are compared ordinally and case-insensitively, so "charlie" matches
            // "Charlie".
            return InstrumentTypes.Contains(instrumentType, StringComparer.OrdinalIgnoreCase);
        }

        public bool IsPerfectMatch(string instrumentType, string versionString)
        {
            if (!IsMatch(instrumentType))
                return false; // Instrument Type mismatch

            if (String.IsNullOrWhiteSpace(versionString))
                return true; // only instrument type requested. And it matches.
            if (versionString == this.VersionString)
                return true;
            return false;
        }

        public void FillInfoFrom(ExitCodeListInfo info)
        {
            FileName = info.FileName;
            BuiltFor = info.BuiltFor;

            VersionString = info.VersionString;
            // The array is cloned, so later changes to the source's array do not reach this
            // instance.
            InstrumentTypes = info.InstrumentTypes == null ? null : (string[])info.InstrumentTypes.Clone();

            DateString = info.DateString;
            Version = info.Version;
            IsValid = info.IsValid;

            IsErrorMessage = info.IsErrorMessage;
            ErrorMessage = info.ErrorMessage;
        }

        public void SetErrorMessage(string message)
        {
            IsValid = false;
            IsErrorMessage = true;
            ErrorMessage = message;
        }
    }
}
