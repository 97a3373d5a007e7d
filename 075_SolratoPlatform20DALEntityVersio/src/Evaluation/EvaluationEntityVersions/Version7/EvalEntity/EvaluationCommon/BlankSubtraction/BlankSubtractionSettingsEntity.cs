/*
 * Holds the chosen blank definition search scope and dimension, plus the selected type key, which
 * stays null until assigned.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankSubtractionSettingsEntity
    {
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }

        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
