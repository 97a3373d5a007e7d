/*
 * Holds the on/off-rate settings for two charts, kinetics and affinity. Each chart has its
 * settings, a caption and a data-label source, and one further field holds the result column
 * chosen for coloring.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// SelectedColorByChoice is typed as the abstract ResultColumnEntity. These KnownType entries
    /// let a DataContractSerializer restore whichever of the six listed subclasses it actually
    /// holds.
    /// </summary>
    [DataContract, KnownType(typeof(ParameterDefinitionColumnEntity)), KnownType(typeof(UValueColumnEntity)), KnownType(typeof(GeneralResultColumnEntity)), KnownType(typeof(QualityResultColumnEntity)), KnownType(typeof(InjectResultColumnEntity)), KnownType(typeof(UserDefinedVariableResultColumnEntity))]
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
