/*
 * Serializable blank subtraction selection that combines a search scope, a search dimension and a
 * BlankDefinitionTypeKeyEntity. The key object stays null until set.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.BlankSubtraction
{
    [Serializable()]
    public class BlankSubtractionSettingsEntity
    {
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }
        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }
        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
