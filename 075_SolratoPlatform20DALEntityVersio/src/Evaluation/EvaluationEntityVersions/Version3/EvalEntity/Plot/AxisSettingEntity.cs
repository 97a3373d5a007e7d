/*
 * Describes how one plot axis gets its data: the axis source, a chosen report point, a response
 * type, a column and a combination order. Each of these is serialized as a data member.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot
{
    /// <summary>
    /// The known types let the data contract serializer recognize these concrete source classes
    /// wherever a base type is declared, such as SelectedColumn.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(CurvePointSource.BoundaryValuesSourceEntity))]
    [KnownType(typeof(CurvePointSource.FormulaPointSourceEntity))]
    public class AxisSettingEntity

    {
        #region Properties

        [DataMember] public AxisSourceDal AxisSource { get; set; }

        [DataMember] public ReportPointKeyEntity SelectedReportPoint { get; set; }

        [DataMember] public ResponseTypeDal SelectedResponseType { get; set; }

        [DataMember] public CurveSourceEntity SelectedColumn { get; set; }

        [DataMember] public CombinationOrderDal SelectedCombination { get; set; }

        #endregion Properties
    }
}
