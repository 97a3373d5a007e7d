/*
 * Defines the solvent correction export template model with its image layout settings and converts
 * it to and from the persisted solvent correction entity. Each direction copies ImagesIncluded and
 * ImagesPerRow directly and converts the three enum settings between the editor's enum types and
 * their DAL counterparts. It then hands the target to the export base mapper for the shared
 * fields.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public class EvaluationExportSolventCorrectionTemplateModel : EvaluationExportBaseTemplateModel
    {
        public bool ImagesIncluded { get; set; }

        public ExportImageSize ImageSize { get; set; }

        public ExportSortByChannelCycle SortBy { get; set; }

        public ExportImagePosition ImagePosition { get; set; }

        /// <summary>
        /// Copied unchanged in both directions. No range check is made here, so a zero or negative
        /// count passes through as given.
        /// </summary>
        public int ImagesPerRow { get; set; }
    }

    public static class EvaluationExportSolventCorrectionTemplateMapper
    {
        public static EvaluationExportSolventCorrectionTemplateModel MapToModel(EvaluationExportSolventCorrectionEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            // Each enum setting is converted from its DAL type to the editor enum type named in
            // the type argument; the two plain values need no conversion.
            var model = new EvaluationExportSolventCorrectionTemplateModel
            {
                ImagesIncluded = entity.ImagesIncluded,
                ImageSize = entity.ImageSize.MapByNameFast<ExportImageSize>(),
                SortBy = entity.SortBy.MapByNameFast<ExportSortByChannelCycle>(),
                ImagePosition = entity.ImagePosition.MapByNameFast<ExportImagePosition>(),
                ImagesPerRow = entity.ImagesPerRow,
            };

            EvaluationExportBaseTemplateMapper.MapToModel(model, entity);

            return model;
        }

        public static EvaluationExportSolventCorrectionEntity MapToEntity(EvaluationExportSolventCorrectionTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            var entity = new EvaluationExportSolventCorrectionEntity
            {
                ImagesIncluded = model.ImagesIncluded,
                ImageSize = model.ImageSize.MapByNameFast<ExportImageSizeDal>(),
                SortBy = model.SortBy.MapByNameFast<ExportSortByChannelCycleDal>(),
                ImagePosition = model.ImagePosition.MapByNameFast<ExportImagePositionDal>(),
                ImagesPerRow = model.ImagesPerRow,
            };

            EvaluationExportBaseTemplateMapper.MapToEntity(entity, model);

            return entity;
        }
    }
}
