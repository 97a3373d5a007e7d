using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.ResultTable;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// The known types let the DataContract serializer read the concrete column class behind the
    /// abstract SelectedColorByChoice. UserDefinedVariableResultColumnEntity is in this list,
    /// like ResultTableEntity.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class OnOffRateEntity
    {
        /// <summary>
        /// Get or set the chart settings for the On-Off Rate and Kd chart.
        /// </summary>
        [DataMember]
        public ChartSettingsEntity KineticsChartSettings { get; set; }

        /// <summary>
        /// Get or set the chart title and other settings and fonts like subtitle, footnote, axis titles etc.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity KineticsChartCaption { get; set; }

        /// <summary>
        /// Get or set the data labels of the On-Off Rate and Kd chart.
        /// The settings for the labels XY and Z data is maintained indvidually.
        /// </summary>
        [DataMember]
        public DataLabelsEntity KineticsDataLabels { get; set; }

        /// <summary>
        /// Get or set the affinity chart settings.
        /// </summary>
        [DataMember]
        public ChartSettingsEntity AffinityChartSettings { get; set; }

        /// <summary>
        /// Get or set the affinity chart title and other settings and fonts like subtitle, footnote, axis titles etc.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Get or set the data labels of the affinity chart.
        /// The settings for the labels XY and Z data is maintained indvidually.
        /// </summary>
        [DataMember]
        public DataLabelsEntity AffinityDataLabels { get; set; }

        /// <summary>
        /// Gets or sets the selected Z axis choice in the On-Off Rate chart.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
