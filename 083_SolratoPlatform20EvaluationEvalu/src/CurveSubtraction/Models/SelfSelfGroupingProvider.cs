/*
 * Adapts a GroupingModel to ISelfSelfGroupingProvider. SetCurves regroups the model, and
 * CurveGroups reads whatever groups the model holds at that moment.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    using System.Collections.Generic;
    using CurveGrouping.Models;
    using CurveLogic;

    public sealed class SelfSelfGroupingProvider : ISelfSelfGroupingProvider
    {
        private readonly GroupingModel _groupingModel;

        public IEnumerable<CurveGroupModel> CurveGroups => _groupingModel.CurveGroups;

        public SelfSelfGroupingProvider(GroupingModel groupingModel)
        {
            _groupingModel = groupingModel;
        }

        public void SetCurves(IEnumerable<ICurveModel> newCurves)
        {
            _groupingModel.SetCurves(newCurves);
        }
    }
}
