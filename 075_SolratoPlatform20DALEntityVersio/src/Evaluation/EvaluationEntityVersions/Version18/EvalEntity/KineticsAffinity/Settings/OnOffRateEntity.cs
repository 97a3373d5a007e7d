using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Represents the on off rate entity.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    [KnownType(typeof(MachineLearningResultColumnEntity))]
    public class OnOffRateEntity
    {
        /// <summary>
        /// A kinetics-related chart's settings. Loaded at start and saved when the user wants to save the evaluation. 
        /// Changing the settings (without newly loading and saving the chart) has no effect on the stored values.
        /// </summary>
        /// <value>A kinetics-related <see cref="ChartSettingsEntity"/> object.</value>
        [DataMember]
        public ChartSettingsEntity KineticsChartSettings { get; set; }

        /// <summary>
        /// This captions of the chart belonging to the parent instance.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity KineticsChartCaption { get; set; }

        /// <summary>
        /// Gets the kinetics data labels.
        /// </summary>
        /// <value>The kinetics data labels.</value>
        [DataMember]
        public DataLabelsEntity KineticsDataLabels { get; set; }

        /// <summary>
        /// An affinity-related chart's settings. Loaded at start and saved when the user wants to save the evaluation. 
        /// Changing the settings (without newly loading and saving the chart) has no effect on the stored values.
        /// </summary>
        /// <value>An affinity-related <see cref="ChartSettingsEntity"/> object.</value>
        [DataMember]
        public ChartSettingsEntity AffinityChartSettings { get; set; }

        /// <summary>
        /// This captions of the affinity chart.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the affinity data labels.
        /// </summary>
        /// <value>The affinity data labels.</value>
        [DataMember]
        public DataLabelsEntity AffinityDataLabels { get; set; }

        /// <summary>
        /// Gets or sets the selected color by choice.
        /// </summary>
        /// <value>The selected color by choice.</value>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
