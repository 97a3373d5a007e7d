/*
 * Collects the series and curves that a range removal should touch, keyed so that each series
 * group and each curve is held once; SampleChartRangesModel fills it and reads both value lists
 * back.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
  internal class MatchingSeriesAndCurves
  {
    #region Members
    private readonly Dictionary<string, SeriesModel> _seriesMap = new Dictionary<string, SeriesModel>();
    private readonly Dictionary<IKey, KinCurveModel> _curveMap = new Dictionary<IKey, KinCurveModel>();
    #endregion

    #region Properties
    public IEnumerable<SeriesModel> SeriesModels => _seriesMap.Values;
    public IEnumerable<KinCurveModel> CurveModels => _curveMap.Values;
    #endregion

    /// <summary>
    /// The first series seen for a GroupKey and the first curve seen for a CurveKey are kept; later
    /// duplicates are ignored.
    /// </summary>
    public void Add(SeriesModel seriesModel, KinCurveModel curveModel)
    {
      var key = seriesModel.GroupKey;
      if (!_seriesMap.ContainsKey(key))
        _seriesMap.Add(key, seriesModel);
      if (!_curveMap.ContainsKey(curveModel.CurveKey))
        _curveMap.Add(curveModel.CurveKey, curveModel);
    }
  }
}
