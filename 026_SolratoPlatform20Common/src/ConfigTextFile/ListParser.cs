/*
 * Reads and writes a comma-separated list by applying the element parser to each item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.ConfigTextFile
{
    internal class ListParser<TData> : IParser<List<TData>>
    {
        private const char Separator = ',';

        public ListParser(IParser<TData> parser)
        {
            Parser = parser ?? throw new ArgumentNullException(nameof(parser));
        }

        public IParser<TData> Parser { get; }

        public List<TData> Parse(string str)
        {
            // Splitting, trimming and dropping blank items means " 1, ,2," parses to [1, 2]. Items
            // cannot themselves contain a comma.
            return str.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries)
                      .Select(element => element.Trim())
                      .Where(element => !string.IsNullOrWhiteSpace(element))
                      .Select(Parser.Parse)
                      .ToList();
        }

        public string ToString(List<TData> data)
        {
            // Items are joined with a bare comma, so [1, 2] is written as "1,2".
            return string.Join(Separator.ToString(), data.Select(Parser.ToString));
        }
    }
}
