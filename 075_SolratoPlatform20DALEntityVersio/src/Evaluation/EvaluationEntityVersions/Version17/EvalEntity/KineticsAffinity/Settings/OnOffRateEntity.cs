/*
 * Holds settings for an on/off rate view with a kinetics chart and an affinity chart. Each chart
 * has its own settings, caption and data-label source, and one more result column is stored as the
 * colour-by choice. Every member is a data member, so all of them are written and read by the data
 * contract.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// SelectedColorByChoice is typed by the abstract column base, so its concrete subclass must
    /// appear here for the contract to write and read it. The nested DataLabelsEntity members
    /// declare their own known types.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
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
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
