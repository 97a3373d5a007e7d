using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// On/off rate settings
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class OnOffRateEntity
    {
        /// <summary>
        /// Setting of the kinetics chart canvas
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public ChartSettingsEntity KineticsChartSettings { get; set; }

        /// <summary>
        /// Settings of the caption of the kinetics chart
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public ChartCaptionEntity KineticsChartCaption { get; set; }

        /// <summary>
        /// Displaying settings of the of the kinetic sensorgrams
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public DataLabelsEntity KineticsDataLabels { get; set; }

        /// <summary>
        /// Setting of the kinetics affinity chart canvas
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public ChartSettingsEntity AffinityChartSettings { get; set; }

        /// <summary>
        /// Settings of the caption of the kinetics affinity chart
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Displaying settings of the of the kinetic affinity sensorgrams
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public DataLabelsEntity AffinityDataLabels { get; set; }

        /// <summary>
        /// Results color by
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
