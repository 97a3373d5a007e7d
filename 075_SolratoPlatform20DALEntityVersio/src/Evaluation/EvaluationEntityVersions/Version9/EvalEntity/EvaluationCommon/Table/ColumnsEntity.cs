/*
 * Describes a table's shown columns and its sort order, both as lists of column sources.
 * CurveSourceEntity is an empty abstract base; each derived class names one kind of source, such
 * as a general variable, an injection variable, a report point response or a user-defined
 * variable. The KnownType attributes list the concrete source classes the data-contract serializer
 * accepts inside each list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Table
{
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
        /// The data-contract serializer does not run this constructor, so after reading, the lists
        /// hold whatever was serialized.
        /// </summary>
        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }

        [DataMember]
        public List<CurveSourceEntity> Columns { get; set; }

        [DataMember]
        public List<SortOrderEntity> SortOrder { get; set; }
    }

    public abstract class CurveSourceEntity
    {
    }

    public class GeneralVariableSourceEntity : CurveSourceEntity
    {
        public GeneralVariableTypeDal VariableType { get; set; }
    }

    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Finds the injection by type and index only, without a sub-index.
        /// </summary>
        public InjectionTypeAndIndexEntity Inject { get; set; }
        public InjectVariableTypeDal InjectVariable { get; set; }
    }

    public class ReportPointSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Combines a report point key with a response type, so one report point can give several
        /// columns.
        /// </summary>
        public ReportPointKeyEntity ReportPointKey { get; set; }
        public ResponseTypeDal ResponseType { get; set; }
    }

    /// <summary>
    /// Pairs one column source with an Inverted flag; the KnownType attributes name which concrete
    /// sources may appear in Source.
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
        [DataMember] public bool Inverted { get; set; }
        [DataMember] public CurveSourceEntity Source { get; set; }
    }

    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Finds the injection by type and index plus the variable name; IsNumeric records whether
        /// the variable holds numbers or text.
        /// </summary>
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string Name { get; set; }
        public bool IsNumeric { get; set; }
    }
}
