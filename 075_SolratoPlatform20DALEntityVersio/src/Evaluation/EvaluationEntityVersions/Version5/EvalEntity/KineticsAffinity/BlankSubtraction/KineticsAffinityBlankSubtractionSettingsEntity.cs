namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.BlankSubtraction
{
    /// <summary>
    /// Blank subtraction settings for K&amp;A.
    /// </summary>
    public class KineticsAffinityBlankSubtractionSettingsEntity
    {
        /// <summary>
        /// Gets or sets the blank subtraction mode.
        /// </summary>
        /// <value>The blank subtraction mode.</value>
        public BlankSubtractionModeDal BlankSubtractionMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is keep within ligand.
        /// </summary>
        /// <value>A value indicating whether is keep within ligand.</value>
        public bool IsKeepWithinLigand { get; set; }

        /// <summary>
        /// Gets or sets the blank subtraction settings.
        /// </summary>
        /// <value>The blank subtraction settings.</value>
        public EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
    }
}
