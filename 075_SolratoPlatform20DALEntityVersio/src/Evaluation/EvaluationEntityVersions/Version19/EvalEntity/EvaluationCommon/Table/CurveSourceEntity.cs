/*
 * Abstract base type that table columns and sort keys hold, standing for any source of column
 * values such as report points, variables, concentrations, fit results or epitope binning data.
 * The class has no members, so all column data lives in the subclasses.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// ColumnsEntity.Columns and SortOrderEntity.Source are typed as this base, so
    /// DataContractSerializer needs these KnownType entries to write and read the concrete
    /// subclass. A new source type that is not listed here, or otherwise supplied to the
    /// serializer, fails to serialize.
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
