/*
 * Describes table columns and their sort order, where each column and each sort key is a
 * CurveSourceEntity subclass naming where the column's values come from. ColumnsEntity holds both
 * lists, and SortOrderEntity wraps one source with an inversion flag. CurveSourceEntity carries
 * the serializer's list of known subclasses, so any of them can be stored where the base type is
 * declared.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.MachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Sensorgram.CurvePointSource;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

public class ColumnsEntity
{
    public List<CurveSourceEntity> Columns { get; set; }
    
    public List<SortOrderEntity> SortOrder { get; set; }

    /// <summary>
    /// Both lists start empty rather than null, so an entity made with new can be enumerated or
    /// filled at once.
    /// </summary>
    public ColumnsEntity()
    {
        Columns = new List<CurveSourceEntity>();
        SortOrder = new List<SortOrderEntity>();
    }
}

/// <summary>
/// Each concrete source stored under a CurveSourceEntity reference must be listed here. A subclass
/// absent from this list cannot be resolved when DataContractSerializer meets it under a base-typed
/// member.
/// </summary>
[DataContract]
[KnownType(typeof(ReportPointSourceEntity))]
[KnownType(typeof(InjectVariableSourceEntity))]
[KnownType(typeof(GeneralVariableSourceEntity))]
[KnownType(typeof(UserDefinedVariableSourceEntity))]
[KnownType(typeof(SubtractionCurvePointSourceEntity))]
[KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
[KnownType(typeof(CurrentXValueSourceEntity))]
[KnownType(typeof(FormulaPointSourceEntity))]
[KnownType(typeof(BoundaryValuesSourceEntity))]
[KnownType(typeof(ConcentrationColumnSourceEntity))]
[KnownType(typeof(PlaSettingsColumnEntity))]
[KnownType(typeof(PlaResultColumnEntity))]
[KnownType(typeof(EpitopeBinningColumnSourceEntity))]
[KnownType(typeof(Ec50SettingColumnEntity))]
[KnownType(typeof(Ec50ResultColumnEntity))]
[KnownType(typeof(BlsMachineLearningCurveSourceEntity))]
[KnownType(typeof(EpitopeBinningHeatMapColumnSourceEntity))]
public abstract class CurveSourceEntity
{
    /// <summary>
    /// Abstract with an empty protected constructor and no members: the subclass type alone tells
    /// what kind of column a value is.
    /// </summary>
    protected CurveSourceEntity()
    {
    }
}

/// <summary>
/// A column read from a report point, chosen by its key and by the response type to take.
/// </summary>
public class ReportPointSourceEntity : CurveSourceEntity
{
    public ReportPointKeyEntity ReportPointKey { get; set; }
    public ResponseTypeDal ResponseType { get; set; }
}

/// <summary>
/// A column read from a variable of one injection, selected by injection type and index.
/// </summary>
public class InjectVariableSourceEntity : CurveSourceEntity
{
    public InjectionTypeAndIndexEntity Inject { get; set; }
    public InjectVariableTypeDal InjectVariable { get; set; }
}

public class GeneralVariableSourceEntity : CurveSourceEntity
{
    public GeneralVariableTypeDal VariableType { get; set; }
}

/// <summary>
/// A user-defined variable bound to an injection; IsNumeric tells whether its values are numbers or
/// text.
/// </summary>
public class UserDefinedVariableSourceEntity : CurveSourceEntity
{
    public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
    public string Name { get; set; }
    public bool IsNumeric { get; set; }
}

/// <summary>
/// Inverted reverses the direction of sorting on Source. Source may be any known curve source, the
/// same types used as columns.
/// </summary>
public class SortOrderEntity
{
    public bool Inverted { get; set; }
    public CurveSourceEntity Source { get; set; }
}
