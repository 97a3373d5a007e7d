namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource;

    /// <summary>
    /// Only properties marked DataMember are serialized here. Each KnownType lets the serializer
    /// read a SelectedColumn whose stored type is one of these subclasses, not the declared
    /// CurveSourceEntity. A new subclass stored in SelectedColumn needs its own KnownType, or
    /// reading it fails.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
    public class AxisSettingEntity
    {
        /// <summary>
        ///     Axis source: Report points, variables or none.
        /// </summary>
        [DataMember]
        public AxisSourceDal AxisSource { get; set; }

        /// <summary>
        ///     The report point which should be displayed.
        /// </summary>
        [DataMember]
        public ReportPointKeyEntity SelectedReportPoint { get; set; }

        /// <summary>
        ///     The response type which should be displayed.
        /// </summary>
        [DataMember]
        public ResponseTypeDal SelectedResponseType { get; set; }

        /// <summary>
        ///     The user defined variable column which should be displayed.
        /// </summary>
        [DataMember]
        public CurveSourceEntity SelectedColumn { get; set; }

        /// <summary>
        ///  The combination operation which should be displayed.
        /// </summary>
        [DataMember]
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
