/*
 * Lazily turns a detection string of comma-separated used-reference flow cell pairs into
 * ReferenceFlowCellMapping objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal static class DetectionParser
    {
        public static IEnumerable<ReferenceFlowCellMapping> Parse(string detection)
        {
            if (detection == null)
            {
                yield break;
            }

            // Each pair needs exactly one dash and two integers in the short range, with
            // surrounding spaces allowed; other pairs are skipped. So "1-2,3,a-4,5-6" yields (1,2)
            // and (5,6), and null or empty input gives nothing.
            foreach (var dot in detection.Split(','))
            {
                var numbers = dot.Split('-');
                if (numbers.Length != 2)
                {
                    continue;
                }

                var usedFlowCell = TryParseShort(numbers[0]);
                var referenceFlowCell = TryParseShort(numbers[1]);
                if (!usedFlowCell.HasValue || !referenceFlowCell.HasValue)
                {
                    continue;
                }
                yield return new ReferenceFlowCellMapping
                {
                    UsedFlowCell = usedFlowCell.Value,
                    ReferenceFlowCell = referenceFlowCell.Value,
                };
            }
        }

        private static short? TryParseShort(string text)
        {
            return short.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var shortValue) ? shortValue : null;
        }
    }
}
