/*
 * Records which curve source supplies a plot's data labels, as a single data contract member.
 */
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot
{
    /// <summary>
    /// Lists eight CurveSourceEntity subclasses for the serializer: the six that AxisSettingEntity
    /// lists, plus the subtracted-curves and current X-value sources. SelectedDataLabelSource can
    /// therefore hold any of them when written and read.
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
    public class DataLabelsEntity
    {
        [DataMember]
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
