/*
 * Supplies the curves of the first group marked as selected in the model's grouping, or an empty
 * sequence when no group is selected. The lookup runs again on every read, so the result follows
 * later changes to the selection.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class EpitopeBinningCurveProvider : IEpitopeBinningCurveProvider
    {
        private readonly EpitopeBinningModel _model;

        public EpitopeBinningCurveProvider(EpitopeBinningModel model)
        {
            _model = model;
        }

        public IEnumerable<ICurveModel> AllCurves => 
            _model.GroupingModel.CurveGroups.FirstOrDefault(g => g.IsSelected)?.AllCurves ?? Enumerable.Empty<ICurveModel>();
    }
}
