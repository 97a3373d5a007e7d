/*
 * Stores one concentration chart's saved settings, serialized through a data contract: axis and
 * grid settings, caption options, and which curve source supplies the data labels.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// SelectedDataLabelSource is declared as the base CurveSourceEntity, so these listed
    /// subclasses are what the serializer can write and read as its concrete source.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(ConcentrationColumnSourceEntity))]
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
