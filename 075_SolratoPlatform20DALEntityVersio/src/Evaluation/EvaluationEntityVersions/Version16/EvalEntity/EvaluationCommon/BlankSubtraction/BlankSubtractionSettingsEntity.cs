using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.BlankSubtraction
{
    /// <summary>
    /// Entity for blank subtraction settings.
    /// </summary>
    public class BlankSubtractionSettingsEntity
    {
        /// <summary>
        /// Gets or sets the selected blank definition search scope.
        /// </summary>
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }

        /// <summary>
        /// Gets or sets the selected blank definition search dimension.
        /// </summary>
        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

        /// <summary>
        /// Gets or sets the selected blank definition search key.
        /// </summary>
        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
