using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Combines the blank search scope and dimension with the blank key that was chosen.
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
        /// Gets or sets the selected blank definition type key.
        /// </summary>
        /// <value>
        /// The selected blank definition type key.
        /// </value>
        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
