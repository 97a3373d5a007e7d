/*
 * Picks the source of a plot's data labels as a data contract. Its single member is typed as the
 * base CurveSourceEntity, so the KnownType list must name each subtype that may be stored in it.
 * This list also admits subtracted-curve and current-X-value sources, which AxisSettingEntity does
 * not list.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

    using System.Runtime.Serialization;

    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(CurvePointSource.BoundaryValuesSourceEntity))]
    [KnownType(typeof(CurvePointSource.FormulaPointSourceEntity))]
    [KnownType(typeof(Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof(CurvePointSource.CurrentXValueSourceEntity))]
    [KnownType(typeof(CurvePointSource.NormalizedCurveAnalysisSourceEntity))]
    public class DataLabelsEntity
    {
        [DataMember]
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
