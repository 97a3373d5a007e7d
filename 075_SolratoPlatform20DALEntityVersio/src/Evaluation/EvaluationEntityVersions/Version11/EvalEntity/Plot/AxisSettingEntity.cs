/*
 * Describes how one plot axis picks its data, as a data contract whose curve-source member can
 * hold any of the listed subtypes.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    /// <summary>
    /// The KnownType list lets the data-contract serializer write and read these derived source
    /// types in SelectedColumn; an unlisted subtype there fails to serialize or deserialize.
    /// </summary>
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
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
        /// Declared as the base CurveSourceEntity; the actual object may be any subtype registered
        /// above.
        /// </summary>
        [DataMember]
        public CurveSourceEntity SelectedColumn { get; set; }
        [DataMember]
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
