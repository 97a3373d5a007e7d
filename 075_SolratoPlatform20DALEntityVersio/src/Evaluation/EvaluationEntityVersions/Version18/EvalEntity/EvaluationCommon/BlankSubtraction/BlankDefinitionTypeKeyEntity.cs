namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Identifies a blank definition through four fields, all settable for deserialization.
    /// </summary>
    public class BlankDefinitionTypeKeyEntity
    {
        // Property needs to be settable for automatic deserializiation to work!
        public BlankDefinitionTypeDal BlankDefinitionType { get; set; }
        // Property needs to be settable for automatic deserializiation to work!
        public string Solution { get; set; }
        // Property needs to be settable for automatic deserializiation to work!
        public bool IsIgnoreSolution { get; set; }
        // Property needs to be settable for automatic deserializiation to work!
        public float Concentration { get; set; }
    }
}
