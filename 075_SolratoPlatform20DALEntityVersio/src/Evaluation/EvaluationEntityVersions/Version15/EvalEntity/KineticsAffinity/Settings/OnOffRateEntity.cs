using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Serialization partner of the <see cref="OnOffRateEntity"/> class.
    /// Needs to be manually maintained when the <see cref="OnOffRateEntity"/> class changes.
    /// Used to get and set the used settings in the pdfReport.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class OnOffRateEntity
    {
        /// <summary>
        /// Gets or sets the chart settings for Kinetics, see <see cref="ChartSettingsEntity"/>.
        /// </summary>
        [DataMember]
        public ChartSettingsEntity KineticsChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the chart caption for Kinetics, see <see cref="ChartCaptionEntity"/>.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity KineticsChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the chart data labels settings for Kinetics, see <see cref="DataLabelsEntity"/>.
        /// </summary>
        [DataMember]
        public DataLabelsEntity KineticsDataLabels { get; set; }

        /// <summary>
        /// Gets or sets the chart settings for Affinity, see <see cref="ChartSettingsEntity"/>.
        /// </summary>
        [DataMember]
        public ChartSettingsEntity AffinityChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the chart caption for Affinity, see <see cref="ChartCaptionEntity"/>.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the chart data labels settings for Affinity, see <see cref="DataLabelsEntity"/>.
        /// </summary>
        [DataMember]
        public DataLabelsEntity AffinityDataLabels { get; set; }

        /// <summary>
        /// Gets or sets the chart selected color by choice, see <see cref="ResultColumnEntity"/>.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
