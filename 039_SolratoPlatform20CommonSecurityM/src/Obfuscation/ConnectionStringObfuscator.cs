/*
 * Masks the password value in a connection string with a fixed text.
 */
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Common.SecurityManagement.Obfuscation
{
    public static class ConnectionStringObfuscator
    {
        public const string PasswordObfuscationString = "Password=********";

        public static string ObfuscatePasswordInConnectionString(string connectionString)
        {
            // Matching ignores case, and the value ends at the next semicolon or is a quoted value
            // in which doubled quotes stand for one; "Server=a;Password=secret;" becomes
            // "Server=a;Password=********;".
            var passwordRegex = new Regex("(?:^|(?!;)[^;]*)\\s*password\\s*=\\s*(?:('|\")(?:(?:\\1\\1)|(?!\\1).)*\\1|[^;$]*)", RegexOptions.IgnoreCase);

            return passwordRegex.Replace(connectionString, PasswordObfuscationString);
        }
    }
}
