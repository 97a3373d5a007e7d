/*
 * Stores the on/off rate view settings: chart settings, caption and data labels for a kinetics
 * chart and an affinity chart, plus the result column chosen to color by.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings {
	/// <summary>
	/// SelectedColorByChoice is typed as the abstract ResultColumnEntity, so the column subclasses
	/// are listed here for the serializer to read and write it.
	/// </summary>
	[DataContract]
	[KnownType(typeof(ParameterDefinitionColumnEntity))]
	[KnownType(typeof(GeneralResultColumnEntity))]
	[KnownType(typeof(QualityResultColumnEntity))]
	[KnownType(typeof(InjectResultColumnEntity))]
	[KnownType(typeof(UserDefinedVariableResultColumnEntity))]
	public class OnOffRateEntity {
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
