/*
 * Looks up a curve's group key through the grouping model. It returns an empty string when the
 * curve has no group.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class EpitopeBinningGroupKeyProvider : IEpitopeBinningGroupKeyProvider
    {
        private readonly GroupingModel _groupingModel;

        public EpitopeBinningGroupKeyProvider(GroupingModel groupingModel)
        {
            _groupingModel = groupingModel;
        }

        public string GetGroupKey(IKey curveKey)
        {
            var curveGroup = _groupingModel.GetGroup(curveKey);
            if (curveGroup != null)
            {
                return curveGroup.GroupKey;
            }

            // A curve with no group gets an empty string, not null.
            return string.Empty;
        }
    }
}
