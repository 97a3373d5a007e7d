/*
 * Data contract for one plot axis: where its values come from, and which report point, response
 * type, column and combination are selected.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.CurvePointSource;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot
{
    /// <summary>
    /// These six types are listed so DataContractSerializer can read and write them when they
    /// appear as runtime values of members declared with a more general type. A type missing from
    /// the list fails to serialize.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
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
