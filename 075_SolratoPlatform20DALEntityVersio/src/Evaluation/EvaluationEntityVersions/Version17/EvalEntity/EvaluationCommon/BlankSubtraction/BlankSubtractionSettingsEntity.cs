namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Represents the BlankSubtractionSettingsEntity. 
    /// </summary>
    public class BlankSubtractionSettingsEntity
    {
        /// <summary>
        /// Gets or sets the selected BlankDefinitionSearchScopeDal.
        /// </summary>
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }

        /// <summary>
        /// Gets or sets the selected BlankDefinitionSearchDimensionDal.
        /// </summary>
        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

        /// <summary>
        /// Gets or sets the selected BlankDefinitionTypeKeyEntity.
        /// </summary>
        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
