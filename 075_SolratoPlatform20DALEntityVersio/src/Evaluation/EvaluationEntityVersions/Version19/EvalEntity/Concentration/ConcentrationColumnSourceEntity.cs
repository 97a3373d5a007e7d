/*
 * Extends the general curve source with a concentration column type, so concentration tables name
 * their columns through the shared base type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    public class ConcentrationColumnSourceEntity : CurveSourceEntity
    {
        public ConcentrationColumnTypeDal ColumnType { get; set; }
    }
}
