/*
 * Records the selected blank definition search scope and search dimension, plus the selected type
 * key, which stays null until it is set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankSubtractionSettingsEntity
    {
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }

        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
