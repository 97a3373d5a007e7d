/*
 * Describes table columns and their sort order, where each column names the source of its values.
 * ColumnsEntity holds the column list and a list of sort keys, and each sort key pairs a source
 * with an inverted flag. Every source derives from the abstract CurveSourceEntity, and the
 * KnownType lists tell the data contract serializer which concrete subclasses may fill these
 * base-typed slots.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram.CurvePointSource;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Eight source types are listed here as known types for the column and sort lists.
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
        public ColumnsEntity()
        {
            // Both lists start empty so code can add columns and sort keys without a null check.
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }

        [DataMember]
        public List<CurveSourceEntity> Columns { get; set; }
        [DataMember]
        public List<SortOrderEntity> SortOrder { get; set; }
    }

    /// <summary>
    /// Has no members; it only gives the column and sort lists a common element type, and the
    /// concrete subclass carries the meaning.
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
    /// Pairs an injection identifier with an injection variable type.
    /// </summary>
    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity Inject { get; set; }
        public InjectVariableTypeDal InjectVariable { get; set; }
    }

    public class ReportPointSourceEntity : CurveSourceEntity
    {
        public ReportPointKeyEntity ReportPointKey { get; set; }
        public ResponseTypeDal ResponseType { get; set; }
    }

    /// <summary>
    /// Lists six of the eight source types named on ColumnsEntity, leaving out
    /// InjectVariableSourceEntity and SubtractedCurvesPointSourceEntity.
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

    /// <summary>
    /// Unlike the other sources shown here, this one names its variable by a Name string and flags
    /// whether its values are numeric.
    /// </summary>
    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string Name { get; set; }
        public bool IsNumeric { get; set; }
    }
}
