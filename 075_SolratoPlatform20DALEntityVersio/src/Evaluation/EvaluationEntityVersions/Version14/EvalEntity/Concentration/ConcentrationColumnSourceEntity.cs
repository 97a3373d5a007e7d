/*
 * CurveSourceEntity subtype that adds only a concentration column type. ConcentrationChartEntity
 * lists it as a known type for its data label source.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
    public class ConcentrationColumnSourceEntity : CurveSourceEntity
    {
        public ConcentrationColumnTypeDal ColumnType { get; set; }
    }
}
