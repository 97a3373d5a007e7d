/*
 * Column source identified only by its general variable type, the one field SameSource compares.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table
{
	public class GeneralVariableSourceEntity : CurveSourceEntity
	{
		public GeneralVariableTypeDal VariableType {  get; set; }
	}
}
