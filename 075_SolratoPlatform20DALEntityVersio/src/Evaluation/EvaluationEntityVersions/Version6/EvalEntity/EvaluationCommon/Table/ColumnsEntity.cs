/*
 * Defines the columns of a table and its sort order. Each is a list whose entries are abstract
 * curve sources, resolved to concrete subclasses during serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Lists the eight CurveSourceEntity subclasses that the data contract serializer may write
    /// into Columns or SortOrder when a ColumnsEntity is serialized. A subclass missing from this
    /// list fails to serialize there.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    public class ColumnsEntity
    {
        /// <summary>
        /// Starts with two empty lists, but deserialization skips the constructor and sets both
        /// lists from the data instead.
        /// </summary>
        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }

        [DataMember]
        public List<CurveSourceEntity> Columns { get; set; }
        /// <summary>
        /// Each entry's order in the list gives its sort priority.
        /// </summary>
        [DataMember]
        public List<SortOrderEntity> SortOrder { get; set; }
    }
}
