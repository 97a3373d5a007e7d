/*
 * One sort key: a curve source plus an inverted flag. The source is held as the base type, so the
 * concrete kinds allowed are declared as known types.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource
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
        /// <summary>
        /// The value is written polymorphically, so its type must be among the known types above.
        /// </summary>
        [DataMember]
        public CurveSourceEntity Source { get; set; }
    }
}
