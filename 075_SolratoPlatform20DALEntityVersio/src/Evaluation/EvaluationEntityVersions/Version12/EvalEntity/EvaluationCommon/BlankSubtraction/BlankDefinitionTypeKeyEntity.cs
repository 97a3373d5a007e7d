/*
 * Identifies a blank definition by its type, a solution name with a flag to ignore that solution,
 * and a concentration held as a float.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankDefinitionTypeKeyEntity
    {
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }
        public string Solution { get; set; }
        public bool IsIgnoreSolution { get; set; }
        public float Concentration { get; set; }
    }
}
