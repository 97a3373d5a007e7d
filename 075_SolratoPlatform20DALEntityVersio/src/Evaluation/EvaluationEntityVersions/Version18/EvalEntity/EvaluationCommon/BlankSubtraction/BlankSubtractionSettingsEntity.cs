/*
 * Stores the blank definition choice for blank subtraction: the search scope, the search dimension
 * and the selected blank definition key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankSubtractionSettingsEntity
    {
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }
        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }
        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
