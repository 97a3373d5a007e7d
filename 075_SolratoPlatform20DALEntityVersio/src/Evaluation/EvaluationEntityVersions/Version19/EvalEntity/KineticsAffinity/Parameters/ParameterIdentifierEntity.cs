/*
 * Identifies a parameter by a Key string and a ParameterName string, without validating either.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterIdentifierEntity
    {
        public string Key { get; set; }
        public string ParameterName { get; set; }
    }
}
