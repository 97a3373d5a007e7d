/*
 * Converts blank definition type keys in both directions between the persisted entity and the
 * template model, carrying type, concentration, solution and the ignore-solution flag. The type
 * enum is converted with MapByName, and a null input throws ArgumentNullException.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding.Template
{
    public static class BlankDefinitionTypeKeyTemplateMapper
    {
        public static BlankDefinitionTypeKeyTemplateModel MapToModel(BlankDefinitionTypeKeyEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Only the four stored settings are mapped; the in-memory matching flag of
            // BlankDefinitionTypeKey has no field here, so a template never carries it.
            return new BlankDefinitionTypeKeyTemplateModel
            {
                BlankDefinitionTypes = entity.BlankDefinitionType.MapByName<BlankDefinitionTypes>(),
                Concentration = entity.Concentration,
                Solution = entity.Solution,
                IsIgnoreSolution = entity.IsIgnoreSolution
            };
        }

        public static BlankDefinitionTypeKeyEntity MapToEntity(BlankDefinitionTypeKeyTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Each call returns a new entity, so later changes to the model do not reach it.
            return new BlankDefinitionTypeKeyEntity
            {
                BlankDefinitionType = model.BlankDefinitionTypes.MapByName<BlankDefinitionTypeDal>(),
                Concentration = model.Concentration,
                Solution = model.Solution,
                IsIgnoreSolution = model.IsIgnoreSolution
            };
        }
    }
}
