namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Holds the chosen search scope, search dimension and type key for finding blank definitions.
    /// The type key may be null when none was selected.
    /// </summary>
    public class BlankSubtractionSettingsEntity
    {
        /// <summary>
        /// Gets or sets the BlankDefinitionSearchScope
        /// </summary>
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }

        /// <summary>
        /// Gets or sets the BlankDefinitionSearchDimension
        /// </summary>
        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

        /// <summary>
        /// Gets or sets the BlankDefinitionTypeKey
        /// </summary>
        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
