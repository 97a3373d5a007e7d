/*
 * Converts the export settings shared by image-bearing evaluation items between a template model
 * and its persisted entity, in both directions. Each method rejects a null argument, writes the
 * six item fields onto the object it was given, then passes the same pair to
 * EvaluationExportBaseTemplateMapper so the base template fields are filled as well. Neither
 * method creates an object. The caller allocates the model or entity and calls in here.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Processes mappings for export template models that base upon EvaluationItemWithData.
	/// </summary>
	public static class EvaluationExportEvaluationItemBaseTemplateMapper
	{
		public static void MapToModel(EvaluationExportEvaluationItemBaseTemplateModel model, EvaluationExportEvaluationItemBaseEntity entity)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			model.ImagesIncluded = entity.ImagesIncluded;
			// Model and DAL sides use separate enum types, so each enum field goes through
			// EnumConverter.MapByNameFast with the target type as the generic argument. The bool
			// and int fields are copied as they are.
			model.ImageSize = EnumConverter.MapByNameFast<ExportImageSize>(entity.ImageSize);
			model.IncludeExcludedData = entity.IncludeExcludedData;
			model.TableColumnOption = EnumConverter.MapByNameFast<ExportTableColumnOption>(entity.TableColumnOption);
			model.ImagePosition = EnumConverter.MapByNameFast<ExportImagePosition>(entity.ImagePosition);
			model.ImagesPerRow = entity.ImagesPerRow;

			EvaluationExportBaseTemplateMapper.MapToModel(model, entity);
		}

		public static void MapToEntity(EvaluationExportEvaluationItemBaseEntity entity, EvaluationExportEvaluationItemBaseTemplateModel model)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			entity.ImagesIncluded = model.ImagesIncluded;
			// This is the reverse direction, so the generic argument is now the DAL enum type,
			// such as ExportImageSizeDal.
			entity.ImageSize = EnumConverter.MapByNameFast<ExportImageSizeDal>(model.ImageSize);
			entity.IncludeExcludedData = model.IncludeExcludedData;
			entity.TableColumnOption = EnumConverter.MapByNameFast<ExportTableColumnOptionDal>(model.TableColumnOption);
			entity.ImagePosition = EnumConverter.MapByNameFast<ExportImagePositionDal>(model.ImagePosition);
			entity.ImagesPerRow = model.ImagesPerRow;

			EvaluationExportBaseTemplateMapper.MapToEntity(entity, model);
		}
	}
}
