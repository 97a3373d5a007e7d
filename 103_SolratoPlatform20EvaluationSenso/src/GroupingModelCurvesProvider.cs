/*
 * Exposes a GroupingModel's curves to ICurvesProvider consumers, such as the sensorgram chart
 * ranges model.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models
{
    internal class GroupingModelCurvesProvider : ICurvesProvider
    {
        private readonly GroupingModel _groupingModel;

        public GroupingModelCurvesProvider(GroupingModel groupingModel)
        {
            _groupingModel = groupingModel;
        }

        /// <summary>
        /// Each read copies the grouping's current curves into a new list, a snapshot whose
        /// membership later grouping changes do not alter.
        /// </summary>
        IReadOnlyCollection<ICurveModel> ICurvesProvider.Values => _groupingModel.Curves.ToList();
    }
}
