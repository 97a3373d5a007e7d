/*
 * Holds a table's column layout and sort order as serializable data. ColumnsEntity keeps an
 * ordered list of curve sources, one per column, and a list of sort entries. Each
 * CurveSourceEntity subclass names one kind of value a column draws from. The KnownType attributes
 * let the data-contract serializer write and read those concrete subclasses from the base-typed
 * Columns list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Table
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveInjection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.CurvePointSource;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram.CurvePointSource;

    /// <summary>
    /// Every concrete subtype that can sit in Columns or in SortOrder sources must be listed here;
    /// the data-contract serializer rejects any other subtype as unexpected when writing the graph.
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
        [DataMember]
        public List<CurveSourceEntity> Columns { get; set; }

        [DataMember]
        public List<SortOrderEntity> SortOrder { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them at once. The
        /// data-contract serializer does not run this constructor, so after reading, a member
        /// missing from the stored data stays null.
        /// </summary>
        public ColumnsEntity()
        {
            this.Columns = new List<CurveSourceEntity>();
            this.SortOrder = new List<SortOrderEntity>();
        }
    }

    /// <summary>
    /// Holds no data of its own; the concrete subclass type alone says which kind of source a
    /// column is.
    /// </summary>
    public abstract class CurveSourceEntity
    {
        protected CurveSourceEntity()
        {
        }
    }

    public class GeneralVariableSourceEntity : CurveSourceEntity
    {
        public GeneralVariableTypeDal VariableType { get; set; }
    }

    /// <summary>
    /// Pairs an injection, given by type and index, with the injection variable the column shows.
    /// </summary>
    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity Inject { get; set; }

        public InjectVariableTypeDal InjectVariable { get; set; }
    }

    /// <summary>
    /// Picks a column by report point key together with which response of that point is shown.
    /// </summary>
    public class ReportPointSourceEntity : CurveSourceEntity
    {
        public ReportPointKeyEntity ReportPointKey { get; set; }

        public ResponseTypeDal ResponseType { get; set; }
    }
}
