/*
 * Holds the blank-subtraction choice: a search scope, a search dimension and the blank definition
 * key selected within them.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankSubtractionSettingsEntity
    {
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }

        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
