/*
 * Stores the settings of the on/off rate view. It has a kinetics chart and an affinity chart, each
 * with chart settings, a caption and a data label source. It also holds one column chosen for
 * color-by.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(MachineLearningResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class OnOffRateEntity
    {
        [DataMember]
        public ChartSettingsEntity KineticsChartSettings { get; set; }
        [DataMember]
        public ChartCaptionEntity KineticsChartCaption { get; set; }
        [DataMember]
        public DataLabelsEntity KineticsDataLabels { get; set; }
        [DataMember]
        public ChartSettingsEntity AffinityChartSettings { get; set; }
        [DataMember]
        public ChartCaptionEntity AffinityChartCaption { get; set; }
        [DataMember]
        public DataLabelsEntity AffinityDataLabels { get; set; }
        /// <summary>
        /// Typed as the abstract ResultColumnEntity, so the concrete column must be one of the
        /// seven KnownType classes on this contract to round-trip through DataContractSerializer.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
