/*
 * Converts a solvent correction export template between model and entity. Each direction builds a
 * new object from five fields: the image flag, image size, sort order, image position and images
 * per row. It then passes that object to EvaluationExportBaseTemplateMapper for the shared base
 * fields. This template does not derive from the item base model, so its image settings are mapped
 * here rather than in the item base mapper.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Processes mappings for concrete export template model.
	/// </summary>
	public static class EvaluationExportSolventCorrectionTemplateMapper
	{
		public static EvaluationExportSolventCorrectionTemplateModel MapToModel(EvaluationExportSolventCorrectionEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			// The three enum fields (ImageSize, SortBy, ImagePosition) are converted to their
			// model enum types with EnumConverter.MapByNameFast. ImagesIncluded and ImagesPerRow
			// are copied as they are.
			var model = new EvaluationExportSolventCorrectionTemplateModel
			{
				ImagesIncluded = entity.ImagesIncluded,
				ImageSize = EnumConverter.MapByNameFast<ExportImageSize>(entity.ImageSize),
				SortBy = EnumConverter.MapByNameFast<ExportSortByChannelCycle>(entity.SortBy),
				ImagePosition = EnumConverter.MapByNameFast<ExportImagePosition>(entity.ImagePosition),
				ImagesPerRow = entity.ImagesPerRow
			};

			// The base fields are written after the object initializer, onto the same new model.
			EvaluationExportBaseTemplateMapper.MapToModel(model, entity);

			return model;
		}

		public static EvaluationExportSolventCorrectionEntity MapToEntity(EvaluationExportSolventCorrectionTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			// This direction converts to the Dal enum types: ExportImageSizeDal,
			// ExportSortByChannelCycleDal and ExportImagePositionDal.
			var entity = new EvaluationExportSolventCorrectionEntity
			{
				ImagesIncluded = model.ImagesIncluded,
				ImageSize = EnumConverter.MapByNameFast<ExportImageSizeDal>(model.ImageSize),
				SortBy = EnumConverter.MapByNameFast<ExportSortByChannelCycleDal>(model.SortBy),
				ImagePosition = EnumConverter.MapByNameFast<ExportImagePositionDal>(model.ImagePosition),
				ImagesPerRow = model.ImagesPerRow
			};

			EvaluationExportBaseTemplateMapper.MapToEntity(entity, model);

			return entity;
		}
	}
}
