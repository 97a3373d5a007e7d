/*
 * Wraps one EvaluationEntity in the shared EntityRoot type, and that property stays null until
 * set.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity
{
    public class EvaluationEntityRoot : EntityRoot
    {
        public EvaluationEntity EvaluationEntity { get; set; }
    }
}
