/*
 * Base plot variable with an id, a type and a numeric flag. KnownType lets lists of it carry
 * InjectMetadataVariableEntity instances.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    [KnownType(typeof(InjectMetadataVariableEntity))]
    public class VariableEntity
    {
        public string VariableId { get; set; }
        public VariableTypeDal VariableType { get; set; }
        public bool IsNumeric { get; set; }
    }
}
