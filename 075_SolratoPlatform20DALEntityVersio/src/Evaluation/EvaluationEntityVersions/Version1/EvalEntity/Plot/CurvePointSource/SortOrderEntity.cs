/*
 * Pairs a curve source with an inversion flag to describe one sort key. A list of these is used in
 * formula sources.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// Source is declared as the base CurveSourceEntity, so only the subclasses listed here can be
    /// read back by the data contract serializer.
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
        /// <summary>
        /// When Inverted is true, the order for this key is reversed.
        /// </summary>
        [DataMember]
        public bool Inverted { get; set; }

        [DataMember]
        public CurveSourceEntity Source { get; set; }
    }
}
