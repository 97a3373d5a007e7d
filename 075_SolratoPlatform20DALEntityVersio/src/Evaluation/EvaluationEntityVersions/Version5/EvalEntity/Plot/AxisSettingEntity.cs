/*
 * Settings for one plot axis, stored as a data contract. The KnownType list lets SelectedColumn,
 * declared as CurveSourceEntity, carry any of the six listed source types through
 * DataContractSerializer; only the five [DataMember] properties are written.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot {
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
        /// Polymorphic slot whose runtime type records which source feeds the axis; an unlisted
        /// subtype would fail serialization.
        /// </summary>
        [DataMember]
        public CurveSourceEntity SelectedColumn { get; set; }
        [DataMember]
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
