/*
 * PLA model: setting models with their results, fit-mode flags and result and setting column sets,
 * serialized as a data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	/// <summary>
	/// Registers the PLA column subtypes so they can be resolved when they appear under this model
	/// during serialization.
	/// </summary>
	[DataContract]
	[KnownType(typeof(PlaResultColumnEntity))]
	[KnownType(typeof(PlaSettingsColumnEntity))]
	public class PlaModelEntity : CurveAnalysisModelEntity
	{
		[DataMember]
		public List<PlaSettingsModelEntity> SettingModels { get; set; }
		[DataMember]
		public bool IndividualFit { get; set; }
		[DataMember]
		public bool CommonFit { get; set; }
		[DataMember]
		public ColumnsEntity ResultColumns { get; set; }
		[DataMember]
		public ColumnsEntity SettingColumns { get; set; }

		/// <summary>
		/// Defaults to a common fit with individual fit off, Factor potency and no normalization;
		/// DataContractSerializer skips this constructor on deserialization, so members absent from
		/// stored data stay null or false.
		/// </summary>
		public PlaModelEntity()
		{
			RelativePotencyType = RelativePotencyTypeDal.Factor;
			Normalize = NormalizationTypeDal.None;
			IndividualFit = false;
			CommonFit = true;
			SettingModels = new List<PlaSettingsModelEntity>();
			ResultColumns = new ColumnsEntity();
			SettingColumns = new ColumnsEntity();
		}
	}
}
