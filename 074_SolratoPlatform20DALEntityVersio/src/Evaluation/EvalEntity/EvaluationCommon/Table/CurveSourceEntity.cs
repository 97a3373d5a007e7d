namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource;

    /// <summary>
    /// Curve Source Entity. Handles all subcolumn types for master columns in the report table.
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
    [KnownType(typeof(BlsMachineLearningCurveSourceEntity))]

    public abstract class CurveSourceEntity
    {
    }
}
