/*
 * A curve source column whose Type value picks which PLA result it shows; all other data comes
 * from CurveSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultColumnEntity : CurveSourceEntity
    {
        #region Properties

        public PlaResultsColumnTypeDal Type { get; set; }

        #endregion
    }
}
