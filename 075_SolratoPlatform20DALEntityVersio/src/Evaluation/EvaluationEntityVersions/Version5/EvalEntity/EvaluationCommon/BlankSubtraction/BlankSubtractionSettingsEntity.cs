/*
 * Blank subtraction settings: the search scope, the search dimension, and the key of the selected
 * blank definition type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankSubtractionSettingsEntity
    {
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }
        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }
        /// <summary>
        /// The key is the BlankDefinitionTypeKeyEntity defined in the same namespace.
        /// </summary>
        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
