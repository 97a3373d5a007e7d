/*
 * Holds the blank definition type, solution name, solution-ignore flag and concentration as one
 * key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction
{
	public class BlankDefinitionTypeKeyEntity
	{
		public BlankDefinitionTypeDal BlankDefinitionType { get; set; }
		public string Solution { get; set; }
		public bool IsIgnoreSolution { get; set; }
		public float Concentration { get; set; }
	}
}
