/*
 * Serializable key for a blank definition: its type, a solution string, a flag to ignore that
 * solution, and a float concentration.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.BlankSubtraction
{
    [Serializable()]
    public class BlankDefinitionTypeKeyEntity
    {
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }
        public String Solution { get; set; }
        public Boolean IsIgnoreSolution { get; set; }
        public float Concentration { get; set; }
    }
}
