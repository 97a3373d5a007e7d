/*
 * Describes what one plot axis shows: the source kind, a report point, a response type, a data
 * column and a combination order, all as data contract members.
 */
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot
{
    /// <summary>
    /// The KnownType list names the six CurveSourceEntity subclasses that SelectedColumn may hold
    /// at run time. The data contract serializer needs these to write and read the concrete type; a
    /// subclass left off this list would not be recognized.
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
