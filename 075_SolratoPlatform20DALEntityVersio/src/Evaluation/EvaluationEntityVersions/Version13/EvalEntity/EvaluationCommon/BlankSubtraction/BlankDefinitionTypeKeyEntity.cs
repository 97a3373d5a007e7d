/*
 * Identifies a blank definition by its type, a solution name and a float concentration, plus an
 * IsIgnoreSolution flag. BlankSubtractionSettingsEntity holds one of these as its selected key.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankDefinitionTypeKeyEntity
    {
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }

        public string Solution { get; set; }

        public bool IsIgnoreSolution { get; set; }

        public float Concentration { get; set; }
    }
}
