/*
 * Pairs a ParameterIdentifierEntity with a FittedParameterItemEntity; both are independent
 * references that are null until assigned, and nothing here checks that their names agree.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterEntity
    {
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }

        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
