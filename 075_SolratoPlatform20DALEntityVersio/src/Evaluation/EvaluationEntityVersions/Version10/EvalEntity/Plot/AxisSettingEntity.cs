/*
 * Describes where one plot axis takes its data, as a data contract: an axis source choice, a
 * report point key, a response type, a selected source column and a combination order.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot
{
    /// <summary>
    /// Each KnownType names a CurveSourceEntity subtype that SelectedColumn may hold, and the
    /// serializer rejects a runtime subtype absent from this list, so a new source subtype must be
    /// added here. Unlike the plot DataLabelsEntity, SubtractedCurvesPointSourceEntity and
    /// CurrentXValueSourceEntity are not listed.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    public class AxisSettingEntity
    {
        [DataMember]
        public AxisSourceDal AxisSource { get; set; }
        [DataMember]
        public ReportPointKeyEntity SelectedReportPoint { get; set; }
        [DataMember]
        public ResponseTypeDal SelectedResponseType { get; set; }
        [DataMember]
        public CurveSourceEntity SelectedColumn { get; set; }
        [DataMember]
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
