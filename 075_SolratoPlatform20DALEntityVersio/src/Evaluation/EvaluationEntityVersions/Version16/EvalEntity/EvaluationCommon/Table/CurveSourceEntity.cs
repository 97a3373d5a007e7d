/*
 * Abstract base for the sources that a table column or sort rule draws its values from.
 * DataContractSerializer reads or writes a subclass through a CurveSourceEntity reference only if
 * that subclass is in the KnownType list below, so any new source type must be added there.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table
{
    using Plot.CurveAnalysis;
    using Plot.CurvePointSource;
    using EpitopeBinning;
    
    // concrete types must be registered as KnownTypes of TableEntity as well

    [DataContract]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(Concentration.ConcentrationColumnSourceEntity))]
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
    [KnownType(typeof(Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    public abstract class CurveSourceEntity
    {
        /// <summary>
        /// Protected, so only subclasses can create instances.
        /// </summary>
        protected CurveSourceEntity()
        {
        }
    }
}
