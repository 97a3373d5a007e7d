/*
 * Gives each curve a lasting chart color. A key function maps the curve to a string, and
 * ColorCycler remembers one color per key, giving each new key the first palette color not yet in
 * use. An optional existing map seeds those assignments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public class CurveColorMap
    {
        private ColorCycler<string> _colors;
        private Func<ICurveModel, string> _keyGenerator;

        public CurveColorMap(Func<ICurveModel, string> keyGenerator, Dictionary<string, ChartColor> existingColorMap)
        {
            SetColorKeyGenerator(keyGenerator, existingColorMap);
        }

        public CurveColorMap(Func<ICurveModel, string> keyGenerator) 
            : this(keyGenerator, null)
        {
        }

        public void SetColorKeyGenerator(Func<ICurveModel, string> keyGenerator, Dictionary<string, ChartColor> existingColorMap)
        {
            // A new cycler discards every earlier assignment, so changing the key generator
            // restarts coloring from the seed map.
            _colors = new ColorCycler<string>(existingColorMap);
            _keyGenerator = keyGenerator;
        }

        public ChartColor FindColor(ICurveModel curve)
        {
            var key = _keyGenerator.Invoke(curve);

            // A null key gets Curve1Color without being stored, since a Dictionary cannot hold a
            // null key.
            if (key != null)
            {
                return FindColor(key);
            }

            return ChartColors.Curve1Color;
        }

        public ChartColor FindColor(string key)
        {
            return _colors.Color(key);
        }
    }

    public class ColorCycler<TKey>
    {
        private readonly Dictionary<TKey, ChartColor> _colorMap;

        public ColorCycler(Dictionary<TKey,ChartColor> existingColorMap)
        {
            // The seed entries are copied, so later changes to the passed dictionary do not affect
            // this cycler.
            _colorMap = new Dictionary<TKey, ChartColor>();

            if (existingColorMap == null)
            {
                return;
            }

            foreach (var kv in existingColorMap)
            {
                _colorMap.Add(kv.Key, kv.Value);
            }
        }

        public ColorCycler()
            : this(null)
        {
            
        }

        public ChartColor Color(TKey key)
        {
            if (!_colorMap.ContainsKey(key))
            {
                // A new key takes the lowest free palette index; with colors 0 and 2 already
                // assigned, it gets index 1.
                _colorMap[key] = GetFirstAvailableColor();
            }
            return _colorMap[key];
        }

        private ChartColor GetFirstAvailableColor()
        {
            var curve = 0;
            // The bound is inclusive, so indices 0 through MaxCurveColors() are all tried.
            while (curve <= ChartColors.MaxCurveColors())
            {
                if (!_colorMap.Values.Any(c => ChartColors.EqualColors(c, ChartColors.CurveColorByIndex(curve))))
                {
                    return ChartColors.CurveColorByIndex(curve);
                }
                curve++;
            }

            // If all default colors are used, loop over existing and return one of them
            return ChartColors.CurveColorByIndex(_colorMap.Count);
        }
    }
}
