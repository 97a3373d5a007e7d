using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// UserDefinedVariableResultColumnEntity is among the known types here, as in
    /// DataLabelsEntity.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class OnOffRateEntity
    {
        // there maybe more thing then just data for the BLL to store
        // per evaluation, therefore we keep it in a separate entity

        [DataMember]
        public ChartSettingsEntity KineticsChartSettings { get; set; }

        /// <summary>
        /// Kinetics and affinity maps each have their own settings, caption and data-label source.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity KineticsChartCaption { get; set; }

        /// <summary>
        /// Label source for points in the kinetics map.
        /// </summary>
        [DataMember]
        public DataLabelsEntity KineticsDataLabels { get; set; }

        /// <summary>
        /// Affinity map settings, separate from KineticsEntity.AffinityChartSettings.
        /// </summary>
        [DataMember]
        public ChartSettingsEntity AffinityChartSettings { get; set; }

        /// <summary>
        /// Caption for the affinity map.
        /// </summary>
        [DataMember]
        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Label source for points in the affinity map.
        /// </summary>
        [DataMember]
        public DataLabelsEntity AffinityDataLabels { get; set; }

        /// <summary>
        /// Column whose values decide point colours; abstract type, so it relies on the KnownType
        /// list above.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
