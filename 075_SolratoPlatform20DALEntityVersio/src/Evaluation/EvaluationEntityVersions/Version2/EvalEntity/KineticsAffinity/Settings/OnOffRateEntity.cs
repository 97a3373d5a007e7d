/*
 * Stores the settings of two charts, one for kinetics and one for affinity, and the result column
 * used to color their points. Only members marked as data members take part in data-contract
 * serialization. Because the color column is typed as the abstract column base, the class lists
 * the concrete column kinds as known types.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    [DataContract]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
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
        
        /// <summary>
        /// Declared as the abstract base, so the value actually stored must be one of the known
        /// column types listed above for data-contract serialization to write and read it.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
