/*
 * Stores the curve source that supplies the plot's data labels, as a data contract with one member
 * typed as the base CurveSourceEntity.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot
{
    /// <summary>
    /// These eight KnownType entries are the subtypes the serializer accepts in
    /// SelectedDataLabelSource. They are the six that AxisSettingEntity lists plus
    /// SubtractedCurvesPointSourceEntity and CurrentXValueSourceEntity, so those two may appear as
    /// label sources here but not as serialized axis columns.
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
