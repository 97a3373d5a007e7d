using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.BlankSubtraction
{
    /// <summary>
    /// Settings for blank subtraction
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        /// <summary>
        /// Blank subtraction mode
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }

        /// <summary>
        /// Keep Reference curve within Ligand curve calculation
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool IsKeepWithinLigand { get; set; }

        /// <summary>
        /// KineticsAffinity Blank subtraction settings
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
