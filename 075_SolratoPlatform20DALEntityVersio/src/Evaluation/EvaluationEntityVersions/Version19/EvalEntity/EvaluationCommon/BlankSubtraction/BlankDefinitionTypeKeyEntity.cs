/*
 * Identifies a blank definition by type, solution, concentration and an ignore flag that is kept
 * alongside Solution rather than clearing it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankDefinitionTypeKeyEntity
    {
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }

        public string Solution { get; set; }

        public bool IsIgnoreSolution { get; set; }

        public float Concentration { get; set; }
    }
}
