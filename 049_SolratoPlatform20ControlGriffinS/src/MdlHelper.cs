using System.Text.RegularExpressions;

namespace Solrato.Platform20.Control.GriffinServices
{
    // Provides methods to handle mdl in a maintenance method
    public static class MdlHelper
    {

        /// <summary>
        /// Returns the first token after a line starting with "CALLBACK CreateReport", in any case
        /// and with optional leading whitespace. For example, "  callback CreateReport Rep1" gives
        /// "Rep1". Returns null for blank input or when nothing matches.
        /// </summary>
        public static string FindReportDefinitionName(string mdlMethod)
        {
            if (string.IsNullOrWhiteSpace(mdlMethod))
            {
                return null;
            }

            const string regexp = @"^\s*CALLBACK\s+CreateReport\s+(\S+)";
            Regex re = new Regex(regexp,
                RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match m = re.Match(mdlMethod);
            if (!m.Success)
            {
                return null;
            }

            return m.Groups[1].Value;
        }

        public static string UseNewReportDefinitionName(string mdlMethod, string newName)
        {
            // Renames on every matching line and keeps the prefix and its spacing through $1.
            // newName must not begin with a digit, or "$1" would be read as a longer group
            // reference.
            string output = Regex.Replace(mdlMethod, @"^(\s*CALLBACK\s+CreateReport\s+)(\S+)", "$1" + newName,
                RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            return output;
        }

        /// <summary>
        /// The T9 placeholder stops step 2 from swapping back what step 1 produced. P prefixes come
        /// out as T, only rows R1 and R2 are touched, and any T9 or P9 already present ends up as
        /// T2.
        /// </summary>
        public static string SwapTrayPositions(string mdlMethod)
        {
            // Swap rack position T1 and T2 in service mdl (Example: 'P1R1A1' -> 'T2R1A1', 'P2R2A1' -> 'T1R2A1')
            // Swapping method:
            // Step 1, swap T1 to T9
            string output = Regex.Replace(mdlMethod, @"([PT]1)(R[12][A-Z]\d+)", "T9$2",
                RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Step 2, replace T2 to T1
            output = Regex.Replace(output, @"([PT]2)(R[12][A-Z]\d+)", "T1$2",
                RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Step 3, replace T9 to T2
            return Regex.Replace(output, @"([PT]9)(R[12][A-Z]\d+)", "T2$2",
                RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
    }
}
