/*
 * Holds the settings for the on/off rate views: a kinetics chart and an affinity chart, each with
 * its own settings and caption, plus the result column chosen for coloring.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// SelectedColorByChoice is typed as the abstract ResultColumnEntity, and the KnownType list
    /// lets the serializer store whichever of the five column subclasses is chosen.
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
        public ChartSettingsEntity AffinityChartSettings { get; set; }
        [DataMember]
        public ChartCaptionEntity AffinityChartCaption { get; set; }
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }

    }
}
