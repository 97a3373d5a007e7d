/*
 * One sort key for a table: a column source, declared as the abstract base, and whether the order
 * is inverted. The known types name the concrete sources the serializer accepts in Source.
 * InjectVariableSourceEntity and SubtractedCurvesPointSourceEntity, which ColumnsEntity lists, are
 * not listed here.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table
{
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
