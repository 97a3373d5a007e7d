/*
 * Indexes curves by the name of their first antibody and by the name of their second antibody, so
 * each added curve lands in both maps. The antibody order picks which map is the selected side and
 * which is the other side. The metadata provider reads names and curves from the selected side and
 * only names from the other. The maps only grow until ClearAntibodyMaps empties both.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    public class BinChartNameToMetadataMapper : IBinChartNameToMetadataMapper
    {
        private readonly Dictionary<string, List<ICurveModel>> _firstAntibodyMap;
        private readonly Dictionary<string, List<ICurveModel>> _secondAntibodyMap;

        public BinChartNameToMetadataMapper()
        {
            _firstAntibodyMap = new Dictionary<string, List<ICurveModel>>();
            _secondAntibodyMap = new Dictionary<string, List<ICurveModel>>();
        }

        public void Add(string firstOriginalAntibodyName, string secondOriginalAntibodyName, ICurveModel curve)
        {
            // Null names are stored under the empty string, matching how GetCurves treats a null
            // name.
            Add(_firstAntibodyMap, firstOriginalAntibodyName ?? string.Empty, curve);
            Add(_secondAntibodyMap, secondOriginalAntibodyName ?? string.Empty, curve);
        }

        private static void Add(IDictionary<string, List<ICurveModel>> map, string key, ICurveModel value)
        {
            if (!map.TryGetValue(key, out List<ICurveModel> values))
            {
                values = new List<ICurveModel>();
                map.Add(key, values);
            }
            values.Add(value);
        }

        public void ClearAntibodyMaps()
        {
            _firstAntibodyMap.Clear();
            _secondAntibodyMap.Clear();
        }

        public IReadOnlyCollection<ICurveModel> GetCurves(BinChartAntibodyOrder antibodyOrder, string antibodyName)
        {
            // An unknown name gives a new empty list rather than null.
            if (!GetSelectedAntibodyMap(antibodyOrder).TryGetValue(antibodyName ?? string.Empty, out List<ICurveModel> curves))
            {
                return new List<ICurveModel>();
            }

            // Returns the stored list itself, so curves added later for this name appear in it.
            return curves;
        }

        public IReadOnlyCollection<string> GetSelectedAntibodyNames(BinChartAntibodyOrder antibodyOrder)
        {
            // Dictionary.Keys is a live view, so names added afterwards show up in the returned
            // collection.
            return GetSelectedAntibodyMap(antibodyOrder).Keys;
        }

        public IReadOnlyCollection<string> GetOtherAntibodyNames(BinChartAntibodyOrder antibodyOrder)
        {
            return GetOtherAntibodyMap(antibodyOrder).Keys;
        }

        private Dictionary<string, List<ICurveModel>> GetSelectedAntibodyMap(BinChartAntibodyOrder antibodyOrder)
        {
            // Any value other than First, including an undefined enum value, selects the second
            // map; GetOtherAntibodyMap mirrors this choice.
            switch (antibodyOrder)
            {
                case BinChartAntibodyOrder.First:
                    return _firstAntibodyMap;
                case BinChartAntibodyOrder.Second:
                default:
                    return _secondAntibodyMap;
            }
        }

        private Dictionary<string, List<ICurveModel>> GetOtherAntibodyMap(BinChartAntibodyOrder antibodyOrder)
        {
            switch (antibodyOrder)
            {
                case BinChartAntibodyOrder.First:
                    return _secondAntibodyMap;
                case BinChartAntibodyOrder.Second:
                default:
                    return _firstAntibodyMap;
            }
        }
    }
}
