/*
 * Stores chart settings, captions and data labels for the kinetics chart and for the affinity
 * chart. It also stores the result column chosen to color points by.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Every column subclass is listed because SelectedColorByChoice is declared as the abstract
    /// ResultColumnEntity. Without these entries, a concrete column stored there could not be
    /// serialized.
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
        /// The members come in threes, settings, caption and data labels, first for the kinetics
        /// chart and then for the affinity chart.
        /// </summary>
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
