/*
 * Result table column for one parameter of a named model, with a Tvalue flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable
{
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        public bool Tvalue { get; set; }
        public string ModelName { get; set; }
        public string Parameter { get; set; }
    }
}
