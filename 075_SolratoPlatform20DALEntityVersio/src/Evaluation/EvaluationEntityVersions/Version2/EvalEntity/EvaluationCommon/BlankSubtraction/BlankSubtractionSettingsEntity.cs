namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Class representing BlankSubtraction settings.
    /// </summary>
    public class BlankSubtractionSettingsEntity
    {
        /// <summary>
        /// Gets or sets the selected blank definition search scope.
        /// </summary>
        /// <value>
        /// The selected blank definition search scope.
        /// </value>
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }

        /// <summary>
        /// Gets or sets the selected blank definition search dimension.
        /// </summary>
        /// <value>
        /// The selected blank definition search dimension.
        /// </value>
        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

        /// <summary>
        /// Gets or sets identifier of selected blank calibration use: concentration or count.
        /// </summary>
        /// <value>
        /// Indicator if counter or concentration was selected.
        /// </value>
        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
