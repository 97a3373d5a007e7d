/*
 * Joins a parameter's key and name with its fitted name, value and standard error in one entry.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterEntity
    {
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
