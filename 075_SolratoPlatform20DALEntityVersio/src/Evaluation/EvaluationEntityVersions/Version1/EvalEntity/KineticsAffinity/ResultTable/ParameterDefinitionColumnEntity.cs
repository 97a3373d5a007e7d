/*
 * A result column for one model parameter, named by model and parameter, with a Tvalue flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable
{
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        public bool Tvalue { get; set; }
        public string ModelName { get; set; }
        public string Parameter { get; set; }
    }
}
