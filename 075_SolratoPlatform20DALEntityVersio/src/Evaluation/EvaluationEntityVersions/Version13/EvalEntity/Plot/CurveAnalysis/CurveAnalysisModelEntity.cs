/*
 * Data-contract base for curve-analysis models, holding the normalization and relative-potency
 * types.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	/// <summary>
	/// KnownType lets members typed as this base carry a PlaModelEntity or an Ec50ModelEntity when
	/// serialized.
	/// </summary>
	[DataContract]
	[KnownType(typeof(PlaModelEntity))]
	[KnownType(typeof(Ec50ModelEntity))]
	public class CurveAnalysisModelEntity
	{
		[DataMember]
		public NormalizationTypeDal Normalize { get; set; }
		[DataMember]
		public RelativePotencyTypeDal RelativePotencyType { get; set; }
	}
}
