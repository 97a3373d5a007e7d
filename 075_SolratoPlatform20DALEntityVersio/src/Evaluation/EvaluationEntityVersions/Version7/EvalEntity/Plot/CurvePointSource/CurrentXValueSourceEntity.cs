/*
 * A curve source subtype with no members of its own, so the type alone marks the source. The empty
 * constructor only provides a public parameterless one.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.CurvePointSource
{
    public class CurrentXValueSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// No additional properties here.
        /// </summary>
        public CurrentXValueSourceEntity()
        {
            // Nothing to do
        }
    }
}
