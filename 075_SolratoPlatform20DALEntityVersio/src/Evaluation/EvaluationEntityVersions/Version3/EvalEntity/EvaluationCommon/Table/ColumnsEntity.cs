/*
 * Describes the columns of a table and their sort order as lists of CurveSourceEntity subclasses.
 * Each subclass names where a column's values come from, such as a report point with a response
 * type, a general variable, an injection variable or a user-defined variable. SortOrderEntity
 * pairs one source with an Inverted flag. Both DataContract classes list concrete source types as
 * known types, so the serializer can handle members declared as the abstract base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Registers eight concrete source types; DataContractSerializer cannot resolve a subclass in
    /// Columns unless it is known by some such means.
    /// </summary>
    [DataContract]
    [KnownType(typeof (ReportPointSourceEntity))]
    [KnownType(typeof (GeneralVariableSourceEntity))]
    [KnownType(typeof (InjectVariableSourceEntity))]
    [KnownType(typeof (UserDefinedVariableSourceEntity))]
    [KnownType(typeof (BoundaryValuesSourceEntity))]
    [KnownType(typeof (FormulaPointSourceEntity))]
    [KnownType(typeof (SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof (CurrentXValueSourceEntity))]
    public class ColumnsEntity
    {
        [DataMember]
        public List<CurveSourceEntity> Columns { get; set; }

        [DataMember]
        public List<SortOrderEntity> SortOrder { get; set; }

        /// <summary>
        /// Both lists start empty, so callers can add to them without a null check.
        /// </summary>
        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }
    }

    /// <summary>
    /// Abstract base with no members, so the lists and Source can hold any of the concrete source
    /// kinds.
    /// </summary>
    public abstract class CurveSourceEntity
    {
    }

    /// <summary>
    /// Lists six of ColumnsEntity's eight types, without InjectVariableSourceEntity and
    /// SubtractedCurvesPointSourceEntity.
    /// </summary>
    [DataContract]
    [KnownType(typeof (ReportPointSourceEntity))]
    [KnownType(typeof (GeneralVariableSourceEntity))]
    [KnownType(typeof (UserDefinedVariableSourceEntity))]
    [KnownType(typeof (BoundaryValuesSourceEntity))]
    [KnownType(typeof (FormulaPointSourceEntity))]
    [KnownType(typeof (CurrentXValueSourceEntity))]
    public class SortOrderEntity
    {
        [DataMember]
        public bool Inverted { get; set; }

        [DataMember]
        public CurveSourceEntity Source { get; set; }
    }

    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// The injection is given by type and index only, without the sub-index that
        /// ReportPointKeyEntity carries.
        /// </summary>
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string Name { get; set; }
        public bool IsNumeric { get; set; }
    }

    public class GeneralVariableSourceEntity : CurveSourceEntity
    {
        public GeneralVariableTypeDal VariableType { get; set; }
    }

    public class ReportPointSourceEntity : CurveSourceEntity
    {
        public ReportPointKeyEntity ReportPointKey { get; set; }
        public ResponseTypeDal ResponseType { get; set; }
    }

    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity Inject { get; set; }
        public InjectVariableTypeDal InjectVariable { get; set; }
    }
}
