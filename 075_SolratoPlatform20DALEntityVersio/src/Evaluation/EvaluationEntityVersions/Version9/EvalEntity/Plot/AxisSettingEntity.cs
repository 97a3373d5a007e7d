/*
 * Describes where each plot axis takes its values from. AxisSettingEntity records a source mode, a
 * report point key, a response type, a column source and a combination order. AxisSettingsEntity
 * bundles four such axes with a flag for plotting a right Y-axis column.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.CurvePointSource;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot
{
    /// <summary>
    /// A data-contract serializer writes only the DataMember properties. KnownType names the types
    /// it accepts in place of a declared base type, such as for SelectedColumn. A new
    /// CurveSourceEntity subtype meant for an axis column belongs in this list.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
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

    /// <summary>
    /// Carries no DataContract attributes, unlike AxisSettingEntity. Each of the four axis slots is
    /// null until set, and PlotRightYAxisColumn starts false.
    /// </summary>
    public class AxisSettingsEntity
    {
        public AxisSettingEntity LeftAxis { get; set; }
        public AxisSettingEntity RightAxis { get; set; }
        public AxisSettingEntity BottomAxis { get; set; }
        public AxisSettingEntity ChByChAxis { get; set; }
        public bool PlotRightYAxisColumn { get; set; }
    }
}
