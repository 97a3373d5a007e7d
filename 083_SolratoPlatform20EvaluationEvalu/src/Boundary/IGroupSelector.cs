/*
 * Contract that lists curve groups, accepts a selection request for one group and reports the
 * currently selected groups.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Boundary
{
    public interface IGroupSelector
    {
        IEnumerable<CurveGroupModel> Groups { get; }
        void RequestSelection(CurveGroupModel group);
        IEnumerable<CurveGroupModel> SelectedItems();
    }
}
