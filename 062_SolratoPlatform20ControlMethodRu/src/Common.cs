/*
 * Shared constants, character arrays for splitting, a percent-sign alias regex and small helpers
 * for time conversion, case-insensitive replacement and finding the log folder. The helpers are
 * static and independent of each other, and they keep no state.
 */
using System;
using System.Linq;
using System.IO;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.RegularExpressions;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Logging;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun
{
    internal static class Common
    {
        public static readonly int MaxNumberOfUnhandledExceptionPerRun = 16;
        public const int DefaultInstrumentTimeout = 35000;

        public const float MaxTimeDelayFromLegacyEventAlignment = 6.0f;

        /// <summary>
        /// Space and tab. CommandManager uses this to treat any section name that contains either
        /// one as a configuration section rather than a command.
        /// </summary>
        public static readonly char[] WhiteSpaceArray = " \t".ToCharArray();
        public static readonly char[] TabArray = "\t".ToCharArray();
        public static readonly char[] SpaceArray = " ".ToCharArray();
        public static readonly char[] CommaArray = ",".ToCharArray();
        public static readonly char[] CommaAndSpaceArray = ", ".ToCharArray();
        public static readonly char[] SemicolonArray = ";".ToCharArray();
        public static readonly char[] ColonArray = ":".ToCharArray();
        public static readonly char[] HashArray = "#".ToCharArray();
        public static readonly string NewLineInCode = "\n";
        public static readonly char[] NewLineInCodeArray = NewLineInCode.ToCharArray();
        public static readonly char[] CrLfArray = "\r\n".ToCharArray();
        /// <summary>
        /// These are two-character literal sequences, a backslash followed by n or N, not real line
        /// breaks.
        /// </summary>
        public static readonly string[] NewLineInStringArray = new[] { @"\n", @"\N" };
        public static readonly char[] EqualCharacterArray = "=".ToCharArray();
        public static readonly CommandDefinitionBase DummyCommandDefinition = new CommandDefinition("Dummy");

        /// <summary>
        /// Semicolon-separated list of directory aliases, each wrapped in percent signs.
        /// </summary>
        public const string InstrumentDirectoryAliases = "%Bin%;%Current%;%Data%;%Flash%;%Log%;%Modules%;%Persistent%;%Temp%;%Tmp%";

        public static readonly ExitCode SequenceFileMissing = new ExitCode(70, 0, 3);
        public static readonly ExitCode CallbackExitMethod = new ExitCode(142, 0, 100);
        public static readonly ExitCode CallbackExitCycle = new ExitCode(142, 0, 101);
        public static readonly int MinExitCodePrefixValue = 65001;

        // Curve types
        public const int CurveTypeSensorgram = 1;
        /// <summary>
        /// CommandManager requires this value as the CurveType of the ReferenceSubtraction curve.
        /// </summary>
        public const int CurveTypeReferenceSubtractedSensorgram = 23;

        /// <summary>
        /// Captures the text between two percent signs, so "%RefCh%" gives name "RefCh". The
        /// lookahead rejects a name that starts with a word character followed by "{".
        /// </summary>
        public static System.Text.RegularExpressions.Regex CommandAliasVaraibleRegex = new System.Text.RegularExpressions.Regex(@"%(?<name>(?!\w\{)[^%]*)%", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);

        public static readonly char LongDash = '–';

        public const ushort CID_PCMethodRunManager = 65001;

        /// <summary>
        /// The search text is escaped and matched literally, but the replacement is not escaped, so
        /// a "$" sequence in it is read as a substitution.
        /// </summary>
        public static string CaseInsensitiveStringReplace(string text, string from, string to)
        {
            return Regex.Replace(text, Regex.Escape(from), to, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// NaN becomes 0. Values up to 16001 s round half up to the nearest millisecond, so 12.3456
        /// gives 12346. Larger values are first rounded to 2 decimals, half to even, so 20000.125
        /// gives 20000120.
        /// </summary>
        public static int SecondsToMillis(float seconds)
        {
            if (float.IsNaN(seconds)) { return 0; }
            if (seconds <= 16001.0f)
            {
                return (int)Math.Floor(seconds * 1000.0 + 0.5);
            }
            return (int)(Math.Round(seconds, 2) * 1000.0);
        }

        public static float MillisToSeconds(int millis)
        {
            // Division by 1000.0 keeps the fraction, so 1500 gives 1.5.
            return (float)Math.Round(millis / 1000.0, 3, MidpointRounding.ToEven);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static string GetLogFilesFolder()
        {
            string result = Solrato.Platform20.Common.ProgramData.Folders.ControlSoftware();

            try
            {
                string folder = ConfigurationManager.AppSettings["LogFilesFolderControl"];
                if (folder != null)
                {
                    result = System.Environment.ExpandEnvironmentVariables(folder);
                    result = result.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType)
                    .Error("Failed to fetch Configuration.appSettings.LogFilesFolderControl: " + ex);
            }

            return result;
        }

    }
}
