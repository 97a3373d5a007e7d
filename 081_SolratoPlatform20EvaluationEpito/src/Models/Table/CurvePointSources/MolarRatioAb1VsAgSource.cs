/*
 * Fills a table cell with a curve's Ab1-versus-Ag molar ratio. The constructor only passes the
 * assignable injections model to MolarRatioSourceBase, and ValueFor forwards each curve to the
 * base helper Ab1VsAgMolarRatio.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
    public class MolarRatioAb1VsAgSource : MolarRatioSourceBase
    {
        public MolarRatioAb1VsAgSource(
            EpitopeBinningAssignableInjectionsModel assignableInjections
        ) : base(assignableInjections)
        {
        }

        public override object ValueFor(
            ICurveModel curve
        )
            => Ab1VsAgMolarRatio(curve);
    }
}
