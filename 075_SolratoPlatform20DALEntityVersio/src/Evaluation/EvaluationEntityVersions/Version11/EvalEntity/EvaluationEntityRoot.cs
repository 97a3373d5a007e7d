/*
 * Wraps one evaluation entity under the shared EntityRoot base so it can be handled as a document
 * root.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity
{
	public class EvaluationEntityRoot : EntityRoot
	{
		public EvaluationEntity EvaluationEntity { get; set; }
	}
}
