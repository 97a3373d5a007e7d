/*
 * Records which integer legend key each curve key belongs to. Setting the same curve key again
 * overwrites the earlier value, and asking for a key that was never set throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    public class CurveKeyToLegendKeyMap
    {
        private readonly Dictionary<IKey, int> _curveKeyToLegendKeyDictionary;

        public CurveKeyToLegendKeyMap()
        {
            _curveKeyToLegendKeyDictionary = new Dictionary<IKey, int>();
        }

        public void SetCurveKeyToLegendKeyMapping(IKey curveKey, int legendKey)
        {
            _curveKeyToLegendKeyDictionary[curveKey] = legendKey;
        }

        public int GetLegendKeyFor(IKey curveKey)
        {
            return _curveKeyToLegendKeyDictionary[curveKey];
        }
    }
}
