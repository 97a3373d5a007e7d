/*
 * Holds the blank subtraction choices: the scope and dimension in which to search for a blank
 * definition, and the key of the selected definition, which starts null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankSubtractionSettingsEntity
    {
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }
        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }
        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
