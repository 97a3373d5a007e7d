/*
 * Stores the key that picks a blank definition: its type, a solution name, whether to ignore the
 * solution, and a concentration.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankDefinitionTypeKeyEntity
    {
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }

        public string Solution { get; set; }

        public bool IsIgnoreSolution { get; set; }

        public float Concentration { get; set; }
    }
}
