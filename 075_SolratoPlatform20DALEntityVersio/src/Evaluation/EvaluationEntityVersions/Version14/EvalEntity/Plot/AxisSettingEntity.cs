/*
 * Describes one plot axis as a data contract, so only members marked DataMember take part in
 * DataContractSerializer output. SelectedColumn is declared as the base CurveSourceEntity, so the
 * KnownType list names each derived source type that may be stored there. The serializer rejects a
 * subtype missing from that list when writing or reading.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot
{
    using System.Runtime.Serialization;

    [DataContract]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity))]
    [KnownType(typeof(CurvePointSource.BoundaryValuesSourceEntity))]
    [KnownType(typeof(CurvePointSource.FormulaPointSourceEntity))]
    [KnownType(typeof(CurvePointSource.NormalizedCurveAnalysisSourceEntity))]
    public class AxisSettingEntity
    {
        [DataMember]
        public AxisSourceDal AxisSource { get; set; }

        [DataMember]
        public Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity SelectedReportPoint { get; set; }

        [DataMember]
        public ResponseTypeDal SelectedResponseType { get; set; }

        /// <summary>
        /// This can hold any CurveSourceEntity subtype listed in the KnownType attributes above.
        /// Storing a new subtype here also needs a matching KnownType entry.
        /// </summary>
        [DataMember]
        public Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.CurveSourceEntity SelectedColumn { get; set; }

        [DataMember]
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
