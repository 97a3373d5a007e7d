/*
 * Picks a completion from a list of candidate strings and cycles through it. Each pick is returned
 * as an AssistText holding the chosen item and a length derived from the prefix that all entries
 * share. Next and Previous step to the neighbour of a given entry, matched case-insensitively, and
 * fall back to the first entry (or the last, going backwards) when that entry is last or absent.
 * AutoFillArgument remembers its previous pick in _lastResult, so repeated calls advance instead
 * of offering the first entry again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class AutoFillListHandler: IAutoFill
    {
        private IList<string> _list;
        private string _lastResult;
        public AutoFillListHandler(IList<string> list)
        {
            _list = list;
        }

        public AutoFillListHandler(IEnumerable<string> enumerable)
        {
            _list = enumerable.ToList();
        }

        public AutoFillListHandler()
        {

        }

        public void UpdateList(IList<string> list)
        {
            _list = list;
        }

        /// <summary>
        /// Compares ignoring case but returns the prefix in first's casing; e.g. 'Status' and
        /// 'STOP' give 'St'.
        /// </summary>
        private string GetCommonPrefix(string first, string second)
        {
            int count = 0;
            for (int i = 0; i < Math.Min(first.Length, second.Length); i++)
            {
                if (Char.ToUpperInvariant(first[i]) != Char.ToUpperInvariant(second[i]))
                    break;
                count++;
            }

            return first.Substring(0, count);
        }

        private string GetCommonPrefix(IEnumerable<string> list)
        {
            // Aggregate folds the entries pairwise, so the prefix shrinks to what all entries
            // share; it throws on an empty sequence, which both callers avoid by returning early
            // when Count is 0.
            return list.Aggregate(GetCommonPrefix);
        }

        public string Next(string current)
        {
            // SkipWhile stops at the first case-insensitive match of current and element 1 is the
            // entry after it; if current is last or absent the result is null and the first entry
            // is used, e.g. list a,b,c gives Next(b)=c and Next(c)=a.
            return _list.SkipWhile(e => !e.Equals(current, StringComparison.OrdinalIgnoreCase)).ElementAtOrDefault(1) ?? _list[0];
        }
        public string Previous(string current)
        {
            // A reversed copy lets the same forward search step backwards without reordering
            // _list.
            var backwards = new List<string>(_list);
            backwards.Reverse();
            return backwards.SkipWhile(e => !e.Equals(current, StringComparison.OrdinalIgnoreCase)).ElementAtOrDefault(1) ?? backwards[0];
        }

        private AssistText FindNextMatch(string required, string lastMatch, AutoCompleteDirection direction)
        {
            if (_list.Count == 0)
            {
                return new AssistText(required);
            }
            var bestItem = _list[0];
            if (_list.Count == 1)
            {
                return new AssistText(bestItem);
            }


            // AutoFill passes the full line here, so only a line equal to a list entry moves to
            // its neighbour; any other non-blank line falls back to the first entry going forward
            // or the last going backward.
            if (!string.IsNullOrWhiteSpace(lastMatch))
            {
                if (direction == AutoCompleteDirection.Forward)
                {
                    bestItem = Next(lastMatch);
                }
                else
                {
                    bestItem = Previous(lastMatch);
                }
            }
            // The second AssistText value is the item's length beyond the shared prefix; e.g. list
            // Stat,Stop with Stop chosen gives prefix 'St' and 4-2=2, and with no shared prefix it
            // is the whole length.
            var commonPrefix = GetCommonPrefix(_list);
            if (commonPrefix.Length == 0)
            {
                return new AssistText(bestItem, bestItem.Length);
            }
            return new AssistText(bestItem, bestItem.Length - commonPrefix.Length);
        }


        public AssistText AutoFill(string requiredPrefix, string fullLine, AutoCompleteDirection direction)
        {
            return FindNextMatch(requiredPrefix, fullLine, direction);
        }
        /// <summary>
        /// Cycles through the list of alternatives for the last argument.
        /// </summary>
        /// <param name="arguments"></param>
        /// <param name="lastArgument"></param>
        /// <param name="selectedLengthFromEnd"></param>
        /// <returns></returns>
        public AssistText AutoFillArgument(string[] arguments, string lastArgument, int selectedLengthFromEnd)
        {
            if (_list.Count == 0)
            {
                return new AssistText(lastArgument);
            }
            var bestItem = _list[0];
            if (_list.Count == 1)
            {
                return new AssistText(bestItem);
            }


            // A positive selectedLengthFromEnd, or a first entry equal to the previous pick,
            // advances past lastArgument; otherwise the first entry is offered.
            if (selectedLengthFromEnd>0)
            {
                bestItem = Next(lastArgument);
            } 
            else if(!string.IsNullOrWhiteSpace(_lastResult) && bestItem.Equals(_lastResult, StringComparison.OrdinalIgnoreCase))
            {
                bestItem = Next(lastArgument);
            }
            // Stored so the next call can tell whether the first entry was already offered.
            _lastResult = bestItem;
            var commonPrefix = GetCommonPrefix(_list);
            if (commonPrefix.Length == 0)
            {
                return new AssistText(bestItem, bestItem.Length);
            }
            return new AssistText(bestItem, bestItem.Length - commonPrefix.Length);
        }
    }
}
