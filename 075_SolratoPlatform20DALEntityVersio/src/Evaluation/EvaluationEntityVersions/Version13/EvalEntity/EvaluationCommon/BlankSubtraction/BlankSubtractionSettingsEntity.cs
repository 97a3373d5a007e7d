/*
 * Holds the selected blank-subtraction options: a search scope, a search dimension and a
 * BlankDefinitionTypeKeyEntity that names the blank definition. The key is a reference that stays
 * null until it is assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankSubtractionSettingsEntity
    {
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }

        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
