/*
 * Settings of the kinetics on/off rate chart and the affinity chart. Each chart has its own chart
 * settings, caption and data labels, all serialized as data members.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Settings for the on/off rate and affinity charts. The KnownType list lets
    /// SelectedColorByChoice hold any of the five listed column types.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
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
        /// Declared as the abstract column type, so it holds a concrete column or null.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
