/*
 * Immutable snapshot of one series: the curves that are included, the curves included globally but
 * excluded locally, and the largest included response in the affinity range, which may be absent.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    internal readonly struct SeriesDataModel
    {
        public IReadOnlyList<CurveDataModel> IncludedCurves { get; }
        public IReadOnlyList<CurveDataModel> GloballyIncludedButLocallyExcludedCurves { get; }
        public double? MaxIncludedAffinityRangeResponse { get; }

        public SeriesDataModel(IReadOnlyList<CurveDataModel> includedCurves, IReadOnlyList<CurveDataModel> globallyIncludedButLocallyExcludedCurves, double? maxIncludedAffinityRangeResponse)
        {
            IncludedCurves = includedCurves;
            GloballyIncludedButLocallyExcludedCurves = globallyIncludedButLocallyExcludedCurves;
            MaxIncludedAffinityRangeResponse = maxIncludedAffinityRangeResponse;
        }
    }
}
