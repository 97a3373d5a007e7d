/*
 * Describes what one plot axis shows: the source kind, the chosen report point, the response type,
 * a column and a combination order. It is a DataContract type, so only members marked DataMember
 * are serialized.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource;
    using PlotCurveSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.CurveSourceEntity;

    /// <summary>
    /// DataContractSerializer accepts these CurveSourceEntity subclasses in SelectedColumn, whose
    /// declared type is the base class. A subclass that is not listed here causes a
    /// SerializationException when serialized through this type.
    /// </summary>
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [DataContract]
    public class AxisSettingEntity
    {
        [DataMember]
        public AxisSourceDal AxisSource { get; set; }

        [DataMember]
        public ReportPointKeyEntity SelectedReportPoint { get; set; }

        [DataMember]
        public ResponseTypeDal SelectedResponseType { get; set; }

        /// <summary>
        /// PlotCurveSourceEntity is an alias for CurveSourceEntity in EvaluationCommon.Table. That
        /// class is the base type of the known types listed above.
        /// </summary>
        [DataMember]
        public PlotCurveSourceEntity SelectedColumn { get; set; }

        [DataMember]
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
