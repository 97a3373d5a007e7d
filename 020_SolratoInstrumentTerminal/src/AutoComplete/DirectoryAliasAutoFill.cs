/*
 * Offers instrument directory aliases as completions, starting from a built-in list. At
 * construction the list is replaced when the 'status InfoDirAliasList' command succeeds and its
 * answer contains '='; the comma-separated part after it becomes the new list. GetAlternatives
 * filters the aliases by case-insensitive prefix. TryExtractPath separately derives the directory
 * part of a typed path.
 */
using System;
using System.Linq;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    /// <summary>
    /// Used to fill in alternatives of instrument directory alias.
    /// </summary>
    class DirectoryAliasAutoFill: IAutoFillArgument
    {
        
        private string[] _aliasList = new[] {"%log%", "%temp%", "%data%", "%flash%", "%bin%"};
        public DirectoryAliasAutoFill(IInstrumentRun runner)
        {

            if (runner.TryRunCommand("status InfoDirAliasList", 5000, out var exitCode, out var statusAnswer))
            {
                // Splitting into at most two parts keeps any later '=' in the value; e.g.
                // 'X=%log%,%temp%' yields the two aliases.
                var answer = statusAnswer.Split("=".ToCharArray(),2);
                if (answer.Length != 2)
                {
                    return;
                }
                _aliasList = answer[1].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            }
        }
        public bool TryExtractPath(AutoFillContext context, string requiredPrefix, AutoFillCache runCache, out string path)
        {
            path = "";

            if (requiredPrefix.StartsWith("%"))
            {
                var pathIndex = requiredPrefix.LastIndexOfAny("%\\/".ToCharArray());
                // Index 0 means the only '%', '\' or '/' is the leading '%', so no alias is
                // finished yet; e.g. '%log%\a' instead gives path '%log%\'.
                if (pathIndex==0)
                {
                    return false;
                }
                path = requiredPrefix.Substring(0, pathIndex+1);
            }
            else
            {
                // Forward slashes become backslashes, and a trailing '..' gets a backslash
                // appended before the directory part is taken.
                requiredPrefix = requiredPrefix.Replace("/", "\\");
                if (requiredPrefix.EndsWith(".."))
                {
                    requiredPrefix += "\\";
                }
                // The shared context's CurrentItem is normalized the same way, so later steps see
                // backslashes too.
                context.CurrentItem = context.CurrentItem.Replace("/", "\\");
                path = WinCeFileSupport.GetDirectoryNameWithSeparator(requiredPrefix);
          
            }

            return true;
        }


        public System.Collections.Generic.IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            return _aliasList.Where(a => a.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase));
        }
    }
}
