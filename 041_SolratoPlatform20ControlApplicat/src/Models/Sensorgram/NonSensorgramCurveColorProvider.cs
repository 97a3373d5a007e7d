/*
 * Gives each curve name, compared case-insensitively, a stable color index in first-seen order,
 * kept in static state until Clear resets it.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public static class NonSensorgramCurveColorProvider
    {
        private static readonly Dictionary<string, int> ColorTable = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private static int _nextColorIndex;

        public static ChartColor GetCurveColor(string name)
        {
            int index;
            // A new name takes the next index; for example, the first name gets 0 and a later name
            // differing only in case reuses 0.
            if (!ColorTable.TryGetValue(name, out index))
            {
                index = _nextColorIndex++;
                ColorTable[name] = index;
            }
            return ChartColors.CurveColorByIndex(index);
        }

        internal static void Clear()
        {
            ColorTable.Clear();
            _nextColorIndex = 0;
        }
    }
}
