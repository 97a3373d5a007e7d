using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram.CurvePointSource;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Abstract class for column types
    /// </summary>
    [DataContract]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(ConcentrationColumnSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    [KnownType(typeof(Ec50SettingColumnEntity))]
    [KnownType(typeof(Ec50ResultColumnEntity))]
    [KnownType(typeof(EpitopeBinningColumnSourceEntity))]
    [KnownType(typeof(EpitopeBinningHeatMapColumnSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
    [KnownType(typeof(PlaResultColumnEntity))]
    [KnownType(typeof(PlaSettingsColumnEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(SubtractionCurvePointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    public abstract class CurveSourceEntity
    {
        /// <summary>
        /// Protected constructor: only the concrete column types below are created.
        /// </summary>
        protected CurveSourceEntity() { }
    }

    /// <summary>
    /// Class used to denote that a column consists of a general variable source types
    /// E.g, Conc. (nM), Cycle, Step Name, Step Purpose, or Time (s).
    /// </summary>
    public class GeneralVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Which general variable the column shows.
        /// </summary>
        public GeneralVariableTypeDal VariableType { get; set; }
    }

    /// <summary>
    /// Class used to denote that a column consists of an Inject Variable (Inject Start Time)
    /// </summary>
    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// The injection whose variable the column shows.
        /// </summary>
        public InjectionTypeAndIndexEntity Inject { get; set; }

        public InjectVariableTypeDal InjectVariable { get; set; }
    }

    /// <summary>
    /// Class used to denote that a column consists of a report point (Boundary Value)
    /// </summary>
    public class ReportPointSourceEntity : CurveSourceEntity
    {
        public ReportPointKeyEntity ReportPointKey { get; set; }

        /// <summary>
        /// Which response of the report point is shown.
        /// </summary>
        public ResponseTypeDal ResponseType { get; set; }
    }

    /// <summary>
    /// Class used to denote that a column will be included when sorting by and of the 
    /// abstract CurveSourceEntity classes that inherit from this class.
    /// </summary>
    public class SortOrderEntity
    {
        /// <summary>
        /// True reverses the direction for this sort key.
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// Identifies the column being sorted; it should be one of the column sources in use.
        /// </summary>
        public CurveSourceEntity Source { get; set; }
    }

    /// <summary>
    /// Class used to denote that a column consists of a variable injection (User Defined)
    /// </summary>
    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// The injection that holds the user variable.
        /// </summary>
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }

        /// <summary>
        /// UI Name. Normally UV apart from e.g., if it's managed from iCat.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// True if this is a numeric user variable.
        /// </summary>
        public bool IsNumeric { get; set; }
    }
}
