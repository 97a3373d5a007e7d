/*
 * Describes a result table's columns and the order of its rows. Each column is a CurveSourceEntity
 * subclass that names where its values come from, such as a general variable, an injection
 * variable, a report point response, a user-defined variable, or one of several plot, sensorgram
 * and concentration sources. SortOrderEntity pairs one such source with an inverted flag, and
 * ColumnsEntity keeps a list of columns and a list of sort keys. The KnownType lists on
 * ColumnsEntity and SortOrderEntity decide which concrete sources the data-contract serializer
 * accepts.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Lists the concrete sources that may appear in Columns; a subclass left out of this list
    /// cannot be serialized there.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(ConcentrationColumnSourceEntity))]
    public class ColumnsEntity
    {
        [DataMember]
        public List<CurveSourceEntity> Columns { get; set; }

        [DataMember]
        public List<SortOrderEntity> SortOrder { get; set; }
        
        /// <summary>
        /// Creating both lists here means a new instance starts with zero columns and zero sort
        /// keys instead of nulls, so callers can add items straight away.
        /// </summary>
        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }
    }


    /// <summary>
    /// Abstract marker for column sources. It declares no members, so all data lives in subclasses,
    /// and its protected constructor allows only subclasses to be created.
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

        public GeneralVariableSourceEntity()
        {
        }
    }

    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// The injection this variable is read from; it is null until set.
        /// </summary>
        public InjectionTypeAndIndexEntity Inject { get; set; }
        public InjectVariableTypeDal InjectVariable { get; set; }
        public InjectVariableSourceEntity()
        {
        }
    }

    public class ReportPointSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Uses the same report point key type as alignment details, paired with the response type
        /// this column reads.
        /// </summary>
        public Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity ReportPointKey { get; set; }
        public ResponseTypeDal ResponseType { get; set; }

        public ReportPointSourceEntity()
        { }
    }


    /// <summary>
    /// These KnownType entries let Source hold the listed subclasses, including four curve-analysis
    /// column types from the Plot namespace.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
    [KnownType(typeof(Plot.CurveAnalysis.PlaResultColumnEntity))]
    [KnownType(typeof(Plot.CurveAnalysis.PlaSettingsColumnEntity))]
    [KnownType(typeof(Plot.CurveAnalysis.Ec50SettingColumnEntity))]
    [KnownType(typeof(Plot.CurveAnalysis.Ec50ResultColumnEntity))]
    public class SortOrderEntity
    { 
        [DataMember]
        public bool Inverted { get; set; }

        /// <summary>
        /// Typed by the abstract base, so when serialized the concrete value has to be one of the
        /// KnownType entries above.
        /// </summary>
        [DataMember]
        public CurveSourceEntity Source { get; set; }

        public SortOrderEntity()
        { }
    }

    /// <summary>
    /// A column read from a user-defined variable, located by an injection and a name, with a flag
    /// recording whether its values are numeric.
    /// </summary>
    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string Name { get; set; }
        public bool IsNumeric { get; set; }

        public UserDefinedVariableSourceEntity()
        { }
    }

}
