/*
 * Identifies the blank definition by its type, a solution name, whether the solution is ignored,
 * and a concentration.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankDefinitionTypeKeyEntity
    {
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }

        public string Solution { get; set; }

        public bool IsIgnoreSolution { get; set; }

        public float Concentration { get; set; }
    }
}
