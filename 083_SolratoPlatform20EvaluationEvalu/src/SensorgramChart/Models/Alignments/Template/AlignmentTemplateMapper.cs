/*
 * Converts between the persisted AlignmentEntity and AlignmentTemplateModel in both directions.
 * The alignment type is copied as is. The detail is sent to the injection or report-point mapper
 * according to its runtime type. The public overloads reject a null argument. The private
 * overloads accept null, because a type pattern never matches null and the switch falls to
 * default. A detail that is null, or of any other kind, becomes null, so a round trip keeps the
 * type but carries only those two detail kinds.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    public static class AlignmentTemplateMapper
    {
        public static AlignmentTemplateModel MapToModel(AlignmentEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            return new AlignmentTemplateModel
            {
                AlignmentType = entity.AlignmentType,
                SelectedAlignmentDetailModel = MapToModel(entity.SelectedAlignmentDetailEntity)
            };
        }

        public static AlignmentEntity MapToEntity(AlignmentTemplateModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            return new AlignmentEntity
            {
                SelectedAlignmentDetailEntity = MapToEntity(model.SelectedAlignmentDetailModel),
                AlignmentType = model.AlignmentType
            };
        }

        private static AlignmentDetailTemplateModel MapToModel(AlignmentDetailEntity alignmentDetailEntity)
        {
            // A null entity matches no case and reaches default.
            switch (alignmentDetailEntity)
            {
                case InjectionDetailEntity injectionDetailEntity:
                    return InjectionDetailTemplateMapper.MapToModel(injectionDetailEntity);

                case ReportPointDetailEntity reportPointDetailEntity:
                    return ReportPointDetailTemplateMapper.MapToModel(reportPointDetailEntity);

                default:
                    // The result is a template with no detail, which AlignmentTemplateApplier and
                    // the preview treat as no detail.
                    return null;
            }
        }

        private static AlignmentDetailEntity MapToEntity(AlignmentDetailTemplateModel alignmentDetailModel)
        {
            // The patterns mirror those in the other direction, so both detail kinds survive a
            // round trip.
            switch (alignmentDetailModel)
            {
                case InjectionDetailTemplateModel injectionDetailTemplateModel:
                    return InjectionDetailTemplateMapper.MapToEntity(injectionDetailTemplateModel);

                case ReportPointDetailTemplateModel reportPointDetailTemplateModel:
                    return ReportPointDetailTemplateMapper.MapToEntity(reportPointDetailTemplateModel);

                default:
                    return null;
            }
        }
    }
}
