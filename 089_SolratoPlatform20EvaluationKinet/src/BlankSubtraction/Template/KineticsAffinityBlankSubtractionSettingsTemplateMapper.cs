/*
 * Converts kinetics and affinity blank subtraction settings between the stored entity and the
 * template model in both directions. The mode enum is mapped by member name, and the nested shared
 * settings are handed to the common template mapper.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.Template
{
    internal static class KineticsAffinityBlankSubtractionSettingsTemplateMapper
    {
        /// <summary>
        /// The entity is not null-checked; a null entity fails when its mode is read.
        /// </summary>
        public static KineticsAffinityBlankSubtractionSettingsTemplateModel MapToModel(KineticsAffinityBlankSubtractionSettingsEntity entity)
        {
            var model = new KineticsAffinityBlankSubtractionSettingsTemplateModel
            {
                BlankSubtractionMode = entity.BlankSubtractionMode.MapByName<BlankSubtractionMode>(),
                IsKeepWithinLigand = entity.IsKeepWithinLigand,
                BlankSubtractionSettings = BlankSubtractionSettingsTemplateMapper.MapToModel(entity.BlankSubtractionSettingsEntity)
            };
            return model;
        }

        /// <summary>
        /// Inverse of MapToModel: the same three values go into a new entity, so a round trip keeps
        /// the mode, the ligand flag and the shared settings as the common mapper maps them.
        /// </summary>
        public static KineticsAffinityBlankSubtractionSettingsEntity MapToEntity(KineticsAffinityBlankSubtractionSettingsTemplateModel model)
        {
            return new KineticsAffinityBlankSubtractionSettingsEntity
            {
                BlankSubtractionMode = model.BlankSubtractionMode.MapByName<BlankSubtractionModeDal>(),
                IsKeepWithinLigand = model.IsKeepWithinLigand,
                BlankSubtractionSettingsEntity = BlankSubtractionSettingsTemplateMapper.MapToEntity(model.BlankSubtractionSettings)
            };
        }
    }
}
