/*
 * Pairs a parameter's identifier, a key plus a name, with its fitted value item.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterEntity
    {
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
