/*
 * Builds the list of flow cell pairs from an environment keyword text, which is either an XML
 * dictionary or newline-separated key=value lines; only the Detection value is read. That value is
 * a comma-separated list such as "2-1,4-3", and each entry is split into two numbers that are
 * passed to FlowCellPairModel in that order. When no Detection value is found, a single pair built
 * from 2 and 1 is used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class FlowCellPairsModel
    {
        private readonly List<FlowCellPairModel> _items;

        public IReadOnlyCollection<FlowCellPairModel> Items => _items;

        public FlowCellPairsModel()
            : this(null)
        {
        }

        public FlowCellPairsModel(string environmentKeyword)
        {
            _items = new List<FlowCellPairModel>();
            // The list must be created first because ParseDetection adds its pairs to it.
            ParseDetection(GetDetection(environmentKeyword));
        }

        public bool ContainsReferenceFlowCell(short flowCell)
        {
            return _items.Any(p => p.ReferenceFlowCell == flowCell);
        }

        private static string GetDetection(string environmentKeyword)
        {
            if (string.IsNullOrEmpty(environmentKeyword))
            {
                return null;
            }

            // Text starting with <dictionary> is read as XML at BlrImport/Detection. A missing
            // element gives null through the ?. chain, which leads to the default pair.
            // XElement.Parse throws on malformed XML.
            if (environmentKeyword.StartsWith ("<dictionary>", StringComparison.Ordinal))
            {
                XElement xElement = XElement.Parse(environmentKeyword);
                
                return xElement.Element("BlrImport")?.Element("Detection")?.Value;
            }

            // Otherwise a line counts only if splitting it on '=' gives exactly two parts and the
            // key is exactly "Detection", case-sensitive. For example, "Detection=2-1,4-3" returns
            // "2-1,4-3". The first matching line wins, and null is returned if none matches.
            return environmentKeyword
                .Split('\n')
                .Select(s => s.Split('='))
                .Where(p => p.Length == 2 && IsDetection(p[0]))
                .Select(p => p[1])
                .FirstOrDefault();
        }

        private static bool IsDetection(string text)
        {
            return string.Equals(text, "Detection", StringComparison.Ordinal);
        }

        private void ParseDetection(string detection)
        {
            if (string.IsNullOrEmpty(detection))
            {
                // Null or empty detection falls back to the single pair 2 and 1.
                _items.Add(new FlowCellPairModel(2, 1));
                return;
            }

            // Bad entries are skipped silently, so "2-1,x-3,5" yields only the pair 2,1. A
            // non-empty value with no valid entry leaves the list empty, and in that case no
            // default pair is added.
            foreach (string s in detection.Split(','))
            {
                string[] pair = s.Split('-');
                if (pair.Length == 2)
                {
                    short? t = TryParseShort(pair[0]);
                    short? r = TryParseShort(pair[1]);
                    if (t != null && r != null)
                    {
                        _items.Add(new FlowCellPairModel(t.Value, r.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Returns null instead of throwing for text that is not an invariant-culture integer in
        /// short range; NumberStyles.Integer allows surrounding white space and a leading sign.
        /// </summary>
        private static short? TryParseShort(string text)
        {
            return short.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value)
                ? value
                : null;
        }
    }
}
