/*
 * Fills a table cell with a curve's Ag-versus-Ab1 molar ratio. The constructor only hands the
 * assignable injections model to MolarRatioSourceBase, and ValueFor forwards each curve to the
 * base helper AgVsAb1MolarRatio.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
    public class MolarRatioAgVsAb1Source : MolarRatioSourceBase
    {
        public MolarRatioAgVsAb1Source(
            EpitopeBinningAssignableInjectionsModel assignableInjections
        ) : base(assignableInjections)
        {
        }

        public override object ValueFor(
            ICurveModel curve
        )
            => AgVsAb1MolarRatio(curve);
    }
}
