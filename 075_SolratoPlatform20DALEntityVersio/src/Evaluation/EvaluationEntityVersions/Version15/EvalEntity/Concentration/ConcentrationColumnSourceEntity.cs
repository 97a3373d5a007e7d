/*
 * A CurveSourceEntity that adds a concentration column type; ConcentrationChartEntity lists it as
 * a known type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

    public class ConcentrationColumnSourceEntity : CurveSourceEntity
    {
        public ConcentrationColumnTypeDal ColumnType { get; set; }
    }
}
