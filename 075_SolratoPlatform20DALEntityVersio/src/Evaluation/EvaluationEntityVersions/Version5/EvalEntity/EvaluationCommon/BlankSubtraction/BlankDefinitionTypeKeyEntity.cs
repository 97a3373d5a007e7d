/*
 * Identifies a blank definition by its type, solution and concentration, with a flag for ignoring
 * the solution.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankDefinitionTypeKeyEntity
    {
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }

        public string Solution { get; set; }

        public bool IsIgnoreSolution { get; set; }

        public float Concentration { get; set; }
    }
}
