/*
 * Keys a blank definition by its type, its solution string and its float concentration, which
 * defaults to 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.BlankSubtraction
{
	public class BlankDefinitionTypeKeyEntity
	{
		public BlankDefinitionTypeDal BlankDefinitionType { get; set; }
		public string Solution { get; set; }
		public float Concentration { get; set; }
	}
}
