/*
 * Version 8 blank subtraction settings: the selected search scope, the search dimension and the
 * blank definition type key. Both enums take their zero value and the key is null until set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public class BlankSubtractionSettingsEntity
    {
        public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }
        public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

        public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
    }
}
