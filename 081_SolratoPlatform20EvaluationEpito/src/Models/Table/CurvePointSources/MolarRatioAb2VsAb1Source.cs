/*
 * Fills a table cell with a curve's Ab2-versus-Ab1 molar ratio. The constructor only hands the
 * assignable injections model to MolarRatioSourceBase, and ValueFor forwards each curve to the
 * base helper Ab2VsAb1MolarRatio.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
    public class MolarRatioAb2VsAb1Source : MolarRatioSourceBase
    {
        public MolarRatioAb2VsAb1Source(
            EpitopeBinningAssignableInjectionsModel assignableInjections
        ) : base(assignableInjections)
        {
        }

        public override object ValueFor(
            ICurveModel curve
        )
            => Ab2VsAb1MolarRatio(curve);
    }
}
