/*
 * Describes what one plot axis shows: its source kind, selected report point, response type,
 * column and combination order. It is marked for data contract serialization. The column is typed
 * as the base CurveSourceEntity, so the serializer needs the concrete subclasses listed.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot
{
    /// <summary>
    /// A data contract serializer can only read back subclasses of a declared member type that
    /// appear in this list. A new curve source subclass meant for SelectedColumn must be added here
    /// as well.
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
        public EvaluationCommon.SensorgramChart.Adjustments.ReportPointKeyEntity SelectedReportPoint { get; set; }

        [DataMember]
        public ResponseTypeDal SelectedResponseType { get; set; }

        [DataMember]
        public EvaluationCommon.Table.CurveSourceEntity SelectedColumn { get; set; }

        [DataMember]
        public CombinationOrderDal SelectedCombination { get; set; }
    }
}
