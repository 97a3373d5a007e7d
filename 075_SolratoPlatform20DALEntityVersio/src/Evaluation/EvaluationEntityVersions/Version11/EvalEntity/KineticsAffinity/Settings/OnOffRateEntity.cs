/*
 * Data contract for two charts, a kinetics one and an affinity one, each with settings, a caption
 * and a data-label source, plus the column used to pick colours. Only members marked DataMember
 * take part in serialization, and the KnownType list covers the concrete column classes that
 * SelectedColorByChoice and the nested DataLabelsEntity may hold.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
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
        /// Typed as the abstract column base, so its runtime value has to be one of the KnownType
        /// classes above or DataContractSerializer throws on writing it.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
