/*
 * Persists the state of a concentration chart through a data contract: its axis and grid settings,
 * its caption settings, and the curve source chosen for data labels.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
    /// <summary>
    /// The KnownType list tells the data contract serializer which concrete types it may find in
    /// SelectedDataLabelSource, which is declared as the base CurveSourceEntity.
    /// ConcentrationColumnSourceEntity is one such subtype.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(ConcentrationColumnSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    public class ConcentrationChartEntity
    {
        [DataMember]
        public ChartSettingsEntity Settings { get; set; }

        [DataMember]
        public ChartCaptionEntity Caption { get; set; }

        [DataMember] 
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
