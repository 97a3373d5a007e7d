/*
 * Hands out one shared AxisModel per text and unit pair, guarded by a lock on the dictionary.
 * Unknown pairs get a new axis with the next id. Before the first lookup, Response/RU and Time/s
 * are registered with localized labels. Difference/RU maps to the same instance as Response, so
 * the two share one id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public static class AxisModelProvider
    {
        private static readonly Dictionary<string, AxisModel> AvailableAxes = new Dictionary<string, AxisModel>(StringComparer.Ordinal);
        private static bool _initialized;
        private static int _nextId;

        private static string CreateKey(string text, string unit)
        {
            // Null text or unit counts as empty, so a null and an empty string give the same key.
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", text ?? "", unit ?? "");
        }

        public static AxisModel GetAxisModel(string text, string unit)
        {
            lock (AvailableAxes)
            {
                if (!_initialized)
                {
                    Initialize();
                }
                AxisModel axisModel;
                String key = CreateKey(text, unit);
                if (!AvailableAxes.TryGetValue(key, out axisModel))
                {
                    axisModel = new AxisModel(_nextId++, text ?? "", unit ?? "");
                    AvailableAxes[key] = axisModel;
                }
                return axisModel;
            }
        }

        private static void Initialize()
        {
            string key = CreateKey("Response", "RU");
            // Ids start at 0, so Response gets 0, Time gets 1, and pairs requested later get 2
            // upward.
            var axisModel = new AxisModel(_nextId++, Properties.Resources.AxisTypeName_Response, Properties.Resources.AxisUnit_RU);
            AvailableAxes[key] = axisModel;
            key = CreateKey("Difference", "RU");
            AvailableAxes[key] = axisModel;

            key = CreateKey("Time", "s");
            axisModel = new AxisModel(_nextId++, Properties.Resources.AxisTypeName_Time, Properties.Resources.AxisUnit_s);
            AvailableAxes[key] = axisModel;

            _initialized = true;
        }
    }
}
