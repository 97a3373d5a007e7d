/*
 * Extends the general curve source with a concentration column type, so a chosen table column can
 * be stored wherever a curve source is expected.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    public class ConcentrationColumnSourceEntity : CurveSourceEntity
    {
        public ConcentrationColumnTypeDal ColumnType { get; set; }
    }
}
