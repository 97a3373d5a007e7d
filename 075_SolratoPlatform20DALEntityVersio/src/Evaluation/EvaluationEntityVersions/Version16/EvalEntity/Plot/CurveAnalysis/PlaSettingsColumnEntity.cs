/*
 * Table column for a PLA setting. It extends the common curve source with a
 * PlaSettingsColumnTypeDal kind.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsColumnEntity : CurveSourceEntity
    {
        public PlaSettingsColumnTypeDal Type { get; set; }
    }
}
