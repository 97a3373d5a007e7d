/*
 * A curve point source subtype that adds only a boundary column type to CurveSourceEntity.
 * AxisSettingEntity and the plot DataLabelsEntity list it as a known type, so it can be serialized
 * in their source slots.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurvePointSource
{
    public class BoundaryValuesSourceEntity : CurveSourceEntity
    {
        public BoundaryColumnTypeDal BoundaryColumnType { get; set; }
    }
}
