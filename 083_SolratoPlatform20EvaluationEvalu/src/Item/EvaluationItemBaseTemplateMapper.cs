/*
 * Copies the active flag, name and Id between a template model and an item entity in either
 * direction. Each method throws ArgumentNullException for a null argument before anything is
 * written.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    public static class EvaluationItemBaseTemplateMapper
    {
        public static void MapToModel(EvaluationItemBaseTemplateModel model, ItemEntityBase entity)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));
            if (entity == null) throw new ArgumentNullException(nameof(entity));

            // IsGxPPublishedProcedure is not part of this mapping, so it keeps whatever value the
            // model already had.
            model.IsActive = entity.IsActive;
            model.Name = entity.Name;
            model.Id = entity.Id;
        }

        public static void MapToEntity(ItemEntityBase entity, EvaluationItemBaseTemplateModel model)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            if (model == null) throw new ArgumentNullException(nameof(model));

            entity.IsActive = model.IsActive;
            entity.Name = model.Name;
            // Copying Id gives the entity the model's identity, so MapToModel followed by
            // MapToEntity leaves the Id unchanged.
            entity.Id = model.Id;
        }
    }
}
