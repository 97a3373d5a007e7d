/*
 * Records which curve source supplies a plot's data labels, as a single data-contract member.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    /// <summary>
    /// Registers the concrete source types the serializer may meet in SelectedDataLabelSource. This
    /// list is wider than the axis one, adding the subtracted-curves and current-x-value sources.
    /// </summary>
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
    [DataContract]
    public class DataLabelsEntity
    {
        /// <summary>
        /// Has no initializer, so it is null until set.
        /// </summary>
        [DataMember]
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
