/*
 * Data contract for one sort key: a column source and whether its order is inverted.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// This KnownType list names six source types and is separate from the one on ColumnsEntity, so
    /// when adding a source type both lists decide where it can appear.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    public class SortOrderEntity
    {
        [DataMember]
        public bool Inverted { get; set; }

        [DataMember]
        public CurveSourceEntity Source { get; set; }
    }
}
