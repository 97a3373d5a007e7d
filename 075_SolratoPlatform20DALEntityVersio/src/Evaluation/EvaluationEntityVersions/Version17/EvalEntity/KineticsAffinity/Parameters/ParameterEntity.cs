/*
 * Pairs a parameter identifier with its fitted item; both are settable references that start null
 * until assigned.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterEntity
    {
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }

        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
