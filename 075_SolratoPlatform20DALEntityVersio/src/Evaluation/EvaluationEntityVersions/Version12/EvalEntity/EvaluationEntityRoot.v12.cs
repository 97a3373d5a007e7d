/*
 * Places one EvaluationEntity under the shared EntityRoot base, so a stored evaluation is reached
 * through this root.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity
{
	using Solrato.Platform20.DAL.Entity.Version.Common;

	public class EvaluationEntityRoot : EntityRoot
	{
		public EvaluationEntity EvaluationEntity { get; set; }
	}
}
