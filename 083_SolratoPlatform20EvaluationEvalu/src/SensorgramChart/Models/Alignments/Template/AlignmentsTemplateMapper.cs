/*
 * Maps the normalization flag and the four axis alignment slots between AlignmentsEntity and
 * AlignmentsTemplateModel, each slot through AlignmentTemplateMapper. The model's Y slot pairs
 * with the entity's Y zero slot. Because AlignmentTemplateMapper rejects null, every slot must be
 * set on the source object. A null source throws when its first property is read.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    internal static class AlignmentsTemplateMapper
    {
        public static AlignmentsTemplateModel MapToModel(AlignmentsEntity entity)
        {
            return new AlignmentsTemplateModel
            {
                UseYNormalization = entity.UseYNormalization,
                SelectedXAxisAlignmentModel = AlignmentTemplateMapper.MapToModel(entity.SelectedXAxisAlignment),
                SelectedYAxisAlignmentModel = AlignmentTemplateMapper.MapToModel(entity.SelectedYAxisAlignmentZero),
                SelectedYAxisAlignmentModelNormalize = AlignmentTemplateMapper.MapToModel(entity.SelectedYAxisAlignmentNormalize),
                SelectedYAxisAlignmentModelNormalizeZero = AlignmentTemplateMapper.MapToModel(entity.SelectedYAxisAlignmentNormalizeZero)
            };
        }

        public static AlignmentsEntity MapToEntity(AlignmentsTemplateModel model)
        {
            return new AlignmentsEntity
            {
                UseYNormalization = model.UseYNormalization,
                SelectedXAxisAlignment = AlignmentTemplateMapper.MapToEntity(model.SelectedXAxisAlignmentModel),
                SelectedYAxisAlignmentZero = AlignmentTemplateMapper.MapToEntity(model.SelectedYAxisAlignmentModel),
                SelectedYAxisAlignmentNormalize = AlignmentTemplateMapper.MapToEntity(model.SelectedYAxisAlignmentModelNormalize),
                SelectedYAxisAlignmentNormalizeZero = AlignmentTemplateMapper.MapToEntity(model.SelectedYAxisAlignmentModelNormalizeZero)
            };
        }
    }
}
