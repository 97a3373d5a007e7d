/*
 * Pairs a blank definition type with a solution name, a flag to ignore that solution, and a float
 * concentration, held as plain settable properties with no logic.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankDefinitionTypeKeyEntity
    {
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }
        public string Solution { get; set; }
        public bool IsIgnoreSolution { get; set; }
        public float Concentration { get; set; }
    }
}
