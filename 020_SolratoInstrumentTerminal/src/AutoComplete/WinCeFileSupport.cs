/*
 * Supplies completion alternatives for each argument kind: file and directory paths, Config
 * subcommands, sections and keys, ServerManager server names, running processes and BelvitraCom
 * descriptors. Most completers build a command from the typed prefix, run it through
 * AutoFillCache.Run and keep the output lines starting with that prefix. The file and directory
 * completers first ask DirectoryAliasAutoFill to extract a path and fall back to its alias
 * alternatives. When the only match equals the typed text, they recurse with a trailing backslash
 * to list what is inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class WinCeFileSupport
    {
        /// <summary>
        /// Returns everything before the last path part, split on either slash and joined with
        /// backslashes, and keeps a last part ending in ".." as a parent step. "a/b\c.txt" gives
        /// "a\b", "a\.." gives "a\..", ".." gives "..", "a\" gives "a" and an empty string gives an
        /// empty string.
        /// </summary>
        public static string GetDirectoryName(string fileNameOrPath)
        {
            string foundDirectory = "";
            string[] parts = fileNameOrPath.Split(new char[] { '\\', '/' });
            string lastPart = parts.LastOrDefault();
            if (lastPart == null)
                lastPart = "";

            if (parts.Length > 1)
                foundDirectory = string.Join("\\", parts.Take(parts.Length - 1)); // Every part of the name up to before the last

            if (lastPart.EndsWith("..", StringComparison.Ordinal))
                foundDirectory += (parts.Length > 1 ? "\\" : "") + "..";

            return foundDirectory;
        }

        /// <summary>
        /// Directory part plus a trailing backslash, used as the text put in front of listed names:
        /// "a/b" gives "a\", "x" gives "", "\foo" gives "\" and "/" gives "\".
        /// </summary>
        public static string GetDirectoryNameWithSeparator(string fileNameOrPath)
        {
            // Names starting with % keep everything up to the last %, backslash or slash:
            // "%TEMP%\lo" gives "%TEMP%\" and "%TEM" gives "%".
            if (fileNameOrPath.StartsWith("%"))
            {
                int lastSeparator = fileNameOrPath.LastIndexOfAny("%\\/".ToCharArray());
                return fileNameOrPath.Substring(0, lastSeparator + 1);
            }
            string foundDirectory = GetDirectoryName(fileNameOrPath);
            if (!string.IsNullOrWhiteSpace(foundDirectory) || fileNameOrPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase) || fileNameOrPath.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                foundDirectory += @"\";

            // If it just starts with a separator char, the directory is the separator char
            if (string.IsNullOrWhiteSpace(foundDirectory)
                && (fileNameOrPath.StartsWith(@"\", StringComparison.OrdinalIgnoreCase) || fileNameOrPath.StartsWith("/", StringComparison.OrdinalIgnoreCase)))
                foundDirectory = fileNameOrPath.Substring(0, 1);
            return foundDirectory;
        }
    }

    class FileArgument : IAutoFillArgument
    {
        DirectoryAliasAutoFill _aliasAutoFill;

        public FileArgument(DirectoryAliasAutoFill aliasAutoFill)
        {
            _aliasAutoFill = aliasAutoFill;
        }

        /// <summary>
        /// Lists "&lt;prefix&gt;*.*" and, only if nothing matches, "&lt;prefix&gt;*", so names
        /// without an extension are still found. For prefix "log" this runs "dir -q -c4 log*.*" and
        /// then "dir -q -c4 log*". Each name gets the alias text that TryExtractPath returned put
        /// in front of it.
        /// </summary>
        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            string alias;
            if (!_aliasAutoFill.TryExtractPath(context, requiredPrefix, runCache, out alias))
                return _aliasAutoFill.GetAlternatives(context, requiredPrefix, runCache);

            string command = "dir -q -c4";
            command += " " + requiredPrefix + "*.*";
            string[] alternatives = runCache.Run(command, true, false).ToArray();
            if (alternatives.Length == 0)
            {
                command = command.Substring(0, command.Length - 2);
                alternatives = runCache.Run(command, true, false).ToArray();
            }
            // A single match that, with the alias, equals the typed text case-insensitively is
            // treated as complete, so the search repeats inside it: typed "\temp" matching "temp"
            // under alias "\" continues with "\temp\".
            if (alternatives.Length == 1 && (alias + alternatives[0]).Equals(requiredPrefix, StringComparison.OrdinalIgnoreCase))
                return GetAlternatives(context, requiredPrefix + @"\", runCache).ToArray();
            return alternatives.Select(f => alias + f);
        }
    }

    class DirectoryArgument : IAutoFillArgument
    {
        DirectoryAliasAutoFill _aliasAutoFill;

        public DirectoryArgument(DirectoryAliasAutoFill aliasAutoFill)
        {
            _aliasAutoFill = aliasAutoFill;
        }

        /// <summary>
        /// Keeps only lines marked "&lt;Dir&gt; ", case-insensitively, and strips that marker, so
        /// plain files drop out.
        /// </summary>
        static string[] FindDirectories(IEnumerable<string> entries)
        {
            return entries.Where(e => e.StartsWith("<Dir> ", StringComparison.OrdinalIgnoreCase)).Select(e => e.Substring("<Dir> ".Length)).ToArray();
        }

        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            string alias;
            if (!_aliasAutoFill.TryExtractPath(context, requiredPrefix, runCache, out alias))
                return _aliasAutoFill.GetAlternatives(context, requiredPrefix, runCache);

            // Searches "<prefix>*" first and "<prefix>*.*" only as a fallback, the reverse of
            // FileArgument. The alias from TryExtractPath is replaced by the prefix's own
            // directory part, so "sys\dr" yields names prefixed with "sys\".
            string command = "dir -q -c2,4";
            command += " " + requiredPrefix + "*";

            alias = WinCeFileSupport.GetDirectoryNameWithSeparator(requiredPrefix);
            string[] alternatives = FindDirectories(runCache.Run(command, false, false));
            if (alternatives.Length == 0)
            {
                command += ".*";
                alias = WinCeFileSupport.GetDirectoryNameWithSeparator(requiredPrefix);
                alternatives = FindDirectories(runCache.Run(command, false, false));
            }
            if (alternatives.Length == 1 && (alias + alternatives[0]).Equals(requiredPrefix, StringComparison.OrdinalIgnoreCase))
                return GetAlternatives(context, requiredPrefix + @"\", runCache).ToArray();

            return alternatives.Select(d => alias + d);
        }
    }

    class ConfigSectionArgument : IAutoFillArgument
    {
        /// <summary>
        /// Section names come from the "Config assist" output. A leading "[" is added to both the
        /// prefix and the context's current item when missing, so typed "Net" is compared as
        /// "[Net". The change to context.CurrentItem is seen by anything that reads the same
        /// context afterwards.
        /// </summary>
        public virtual IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            IEnumerable<string> sections = runCache.Run("Config assist", false, false);
            if (!context.CurrentItem.StartsWith("[", StringComparison.CurrentCultureIgnoreCase))
                context.CurrentItem = "[" + context.CurrentItem;
            if (!requiredPrefix.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                requiredPrefix = "[" + requiredPrefix;
            return sections.Where(s => s.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase));
        }
    }

    class ConfigFirstArgumentArgument : ConfigSectionArgument
    {
        /// <summary>
        /// A non-empty prefix matching one of the four subcommands yields those. An empty prefix,
        /// or one matching none such as "x", falls through to sections starting with "[x".
        /// </summary>
        public override IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            string[] choices = new string[] { "doc", "xmldoc", "assist", "verify" };
            if (requiredPrefix.Length > 0)
            {
                string[] filteredOptions = choices.Where(o => o.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase)).ToArray();
                if (filteredOptions.Length > 0)
                    return filteredOptions;
            }
            return base.GetAlternatives(context, requiredPrefix, runCache);
        }
    }

    class ConfigKeyArgument : IAutoFillArgument
    {
        /// <summary>
        /// Checks run in order: a section expected at index 1, then a pending "-m" after an
        /// assignment, then the keys that "Config assist [section]" lists for the last bracketed
        /// argument. With no bracketed argument a single empty alternative comes back.
        /// </summary>
        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            if (IsSecondSectionArgumentExpected(context))
                return new ConfigSectionArgument().GetAlternatives(context, requiredPrefix, runCache);

            if (IsAssignmentAndHelpMakeSureValidIsPending(context))
                return new string[] { "-m" };

            string section = context.Arguments.LastOrDefault(s => s.StartsWith("[", StringComparison.InvariantCultureIgnoreCase));
            if (section == null)
                return new string[] { "" };

            return runCache.Run("Config assist " + section, false, false).Where(k => k.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True when the current word is empty, no -m option is present and some argument contains
        /// "=", as in "Config [S] k=v ".
        /// </summary>
        private bool IsAssignmentAndHelpMakeSureValidIsPending(AutoFillContext context)
        {
            if (!string.IsNullOrWhiteSpace(context.CurrentItem))
                return false;
            if (context.Options.Any(o => o.Equals("-m", StringComparison.OrdinalIgnoreCase)))
                return false;
            return context.Arguments.Any(k => k.Contains("="));
        }

        /// <summary>
        /// The first argument may be abbreviated: "xml" matches xmldoc and "a" matches assist,
        /// because each choice is tested for starting with what was typed.
        /// </summary>
        private bool IsSecondSectionArgumentExpected(AutoFillContext context)
        {
            if (context.CurrentIndex != 1)
                return false;

            string[] sectionTakingCommand = new string[] { "doc", "xmldoc", "assist" };
            string firstArgument = context.Arguments[0];
            return sectionTakingCommand.Any(o => o.StartsWith(firstArgument, StringComparison.OrdinalIgnoreCase));
        }
    }

    class ServerManagerSecondArgument : IAutoFillArgument
    {
        /// <summary>
        /// Names are the fixed-width first column of "ServerManager list", whose width is the
        /// header position of " Alias" plus one. A header "Name     Alias" has " Alias" at 8, so
        /// the first 9 characters of each row, trimmed, form the name. Fewer than two lines, or "
        /// Alias" at position 1 or earlier, give a single empty alternative.
        /// </summary>
        private IEnumerable<string> ListOfServers(string requiredPrefix, AutoFillCache runCache)
        {
            List<string> rawList = runCache.Run("ServerManager list", false, false).ToList();
            if (rawList.Count < 2)
                return new string[] { "" };
            string header = rawList.Take(1).ToList()[0];
            int maxNameLength = header.IndexOf(" Alias", StringComparison.OrdinalIgnoreCase);
            if (maxNameLength <= 1)
                return new string[] { "" };
            maxNameLength += 1;

            IEnumerable<string> serverNames = rawList.Skip(1).Select(a => a.Substring(0, maxNameLength).Trim());
            // A prefix starting with a quote is matched against quoted names; otherwise names are
            // matched bare, and only those holding a space get quotes afterwards.
            bool includeQuotes = requiredPrefix.StartsWith("\"", StringComparison.Ordinal);
            if (includeQuotes)
                serverNames = serverNames.Select(s => "\"" + s + "\"");
            serverNames = serverNames.Where(s => s.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase));
            if (!includeQuotes)
                serverNames = serverNames.Select(n => n.IndexOf(' ') == -1 ? n : "\"" + n + "\"");
            return serverNames;
        }

        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            if (context.CurrentIndex != 1)
                return new string[] { "" };

            // Only the second argument is completed, and only after Delete, ListRequests or
            // Requests, recognised by the leading letters Del, ListR and Req. Any other subcommand
            // gets a single empty alternative.
            string command = context.Arguments[0];
            if (command.StartsWith("Del", StringComparison.OrdinalIgnoreCase) || command.StartsWith("ListR", StringComparison.OrdinalIgnoreCase) || command.StartsWith("Req", StringComparison.OrdinalIgnoreCase))
                return ListOfServers(requiredPrefix, runCache);

            return new string[] { "" };
        }
    }

    class RunningProcessesArgument : IAutoFillArgument
    {
        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            // Runs "procs -d2 <prefix>*", removes duplicate lines, sorts them and keeps those
            // starting with the prefix.
            string command = "procs -d2";
            command += " " + requiredPrefix + "*";

            return from k in runCache.Run(command, false, true).Distinct()
                   orderby k
                   where k.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase)
                   select k;
        }
    }

    class BelvitraComDescriptorArgument : IAutoFillArgument
    {
        /// <summary>
        /// The first output line is skipped as a header; " -w" is added when the subcommand writes.
        /// </summary>
        private IEnumerable<string> ListOfDescriptors(string requiredPrefix, AutoFillCache runCache, bool writeAllowed)
        {
            List<string> rawList = runCache.Run("BelvitraCom list -d0 -u" + (writeAllowed ? " -w" : ""), false, false).ToList();
            if (rawList.Count < 2)
                return new string[] { "" };

            IEnumerable<string> descriptors = rawList.Skip(1);
            return descriptors.Where(d => d.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            if (context.CurrentIndex != 1)
                return new string[] { "" };

            string command = context.Arguments[0];
            // Write-type subcommands are tested before the R test, because "ReadWrite" and "RW"
            // also start with R. Read and Sim get the read-only list, and any other subcommand
            // gets a single empty alternative.
            if (command.StartsWith("W", StringComparison.OrdinalIgnoreCase) || command.StartsWith("RW", StringComparison.OrdinalIgnoreCase) || command.StartsWith("ReadWrite", StringComparison.OrdinalIgnoreCase))
                return ListOfDescriptors(requiredPrefix, runCache, true);
            if (command.StartsWith("R", StringComparison.OrdinalIgnoreCase) || command.StartsWith("Sim", StringComparison.OrdinalIgnoreCase))
                return ListOfDescriptors(requiredPrefix, runCache, false);

            return new string[] { "" };
        }
    }
}
