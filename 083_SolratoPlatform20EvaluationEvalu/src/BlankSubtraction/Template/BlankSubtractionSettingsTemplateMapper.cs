/*
 * Converts blank subtraction template settings between the data-access entity and the template
 * model, in both directions. Both enums are converted by name through EnumConverter.MapByName, so
 * the conversion relies on matching member names on both sides. The nested type key is mapped by
 * BlankDefinitionTypeKeyTemplateMapper and stays null when absent.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template
{
    public static class BlankSubtractionSettingsTemplateMapper
    {
        /// <summary>
        /// Throws for a null entity; a null type key on the entity yields a model with no type key
        /// rather than an error.
        /// </summary>
        public static BlankSubtractionSettingsTemplateModel MapToModel(BlankSubtractionSettingsEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            return new BlankSubtractionSettingsTemplateModel()
            {
                SelectedBlankDefinitionSearchDimension = EnumConverter.MapByName<BlankDefinitionFinding.BlankDefinitionSearchDimension>(entity.SelectedBlankDefinitionSearchDimension),
                SelectedBlankDefinitionSearchScope = EnumConverter.MapByName<BlankDefinitionFinding.BlankDefinitionSearchScope>(entity.SelectedBlankDefinitionSearchScope),
                SelectedBlankDefinitionTypeKey = entity.SelectedBlankDefinitionTypeKey == null ? null : BlankDefinitionTypeKeyTemplateMapper.MapToModel(entity.SelectedBlankDefinitionTypeKey)
            };
        }

        /// <summary>
        /// Mirror of MapToModel: maps the model's enums to their DAL counterparts by name and
        /// copies a null type key as null.
        /// </summary>
        public static BlankSubtractionSettingsEntity MapToEntity(BlankSubtractionSettingsTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            return new BlankSubtractionSettingsEntity()
            {
                SelectedBlankDefinitionSearchDimension = EnumConverter.MapByName<BlankDefinitionSearchDimensionDal>(model.SelectedBlankDefinitionSearchDimension),
                SelectedBlankDefinitionSearchScope = EnumConverter.MapByName<BlankDefinitionSearchScopeDal>(model.SelectedBlankDefinitionSearchScope),
                SelectedBlankDefinitionTypeKey = model.SelectedBlankDefinitionTypeKey == null ? null : BlankDefinitionTypeKeyTemplateMapper.MapToEntity(model.SelectedBlankDefinitionTypeKey)
            };
        }
    }
}
