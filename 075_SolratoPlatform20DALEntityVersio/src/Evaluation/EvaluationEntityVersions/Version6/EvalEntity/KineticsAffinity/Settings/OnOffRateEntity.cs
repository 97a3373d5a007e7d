/*
 * Chart settings and captions for the kinetics and affinity charts of the on/off rate view, plus
 * the column used for coloring; KineticsEntity keeps one instance in its OnOffRateEntity property.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// KnownType is needed because SelectedColorByChoice is typed as an abstract column. Without
    /// the list, a concrete subclass cannot be read back.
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
        /// The data contract serializer writes only members marked DataMember, so a property added
        /// here without the attribute is not stored.
        /// </summary>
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
