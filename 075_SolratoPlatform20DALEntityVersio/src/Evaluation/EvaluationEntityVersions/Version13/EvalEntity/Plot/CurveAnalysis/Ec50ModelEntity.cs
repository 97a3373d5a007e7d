/*
 * EC50 model: groups of results plus result and setting column sets, serialized as a data
 * contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	/// <summary>
	/// Registers the EC50 column subtypes so they can be resolved when they appear under this model
	/// during serialization.
	/// </summary>
	[DataContract]
	[KnownType(typeof(Ec50ResultColumnEntity))]
	[KnownType(typeof(Ec50SettingColumnEntity))]
	public class Ec50ModelEntity : CurveAnalysisModelEntity
	{
		[DataMember]
		public List<Ec50GroupEntity> Groups { get; set; }
		[DataMember]
		public ColumnsEntity ResultColumns { get; set; }
		[DataMember]
		public ColumnsEntity SettingColumns { get; set; }

		/// <summary>
		/// Sets Factor potency and no normalization; DataContractSerializer does not run this
		/// constructor on deserialization, so these defaults only cover objects built in code.
		/// </summary>
		public Ec50ModelEntity()
		{
			RelativePotencyType = RelativePotencyTypeDal.Factor;
			Normalize = NormalizationTypeDal.None;
			Groups = new List<Ec50GroupEntity>();
			ResultColumns = new ColumnsEntity();
			SettingColumns = new ColumnsEntity();
		}
	}
}
