/*
 * Serializable chart settings and captions for the kinetics and affinity charts, plus the result
 * column chosen for coloring.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// SelectedColorByChoice is typed as the abstract ResultColumnEntity, so the data contract
    /// serializer needs these four KnownType entries to write and read the concrete column; any
    /// other column kind stored there would fail to serialize.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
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
