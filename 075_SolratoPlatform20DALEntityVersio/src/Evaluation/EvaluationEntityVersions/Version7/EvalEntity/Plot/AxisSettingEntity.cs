/*
 * Data contract for one plot axis: its source, a selected report point, a response type, a
 * selected column and a combination order.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot
{
    /// <summary>
    /// Declares six CurveSourceEntity subclasses as known types for SelectedColumn. With a
    /// DataContractSerializer, only these subclasses, resolved through this class, can be written
    /// into that base-typed property.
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

        /// <summary>
        /// Declared as the base CurveSourceEntity type, so the serialized data records which
        /// concrete subclass is stored.
        /// </summary>
        [DataMember]
        public CurveSourceEntity SelectedColumn { get; set; }

        [DataMember] 
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
