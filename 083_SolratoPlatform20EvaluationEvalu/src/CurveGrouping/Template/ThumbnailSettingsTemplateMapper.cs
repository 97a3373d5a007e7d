/*
 * Converts thumbnail settings between the stored entity and the template model, in both
 * directions. The two-argument overloads fill an existing target: they translate the size enum by
 * member name and replace each axis with a freshly mapped object. The one-argument overloads
 * create an empty target and delegate to the two-argument versions, so both paths produce the same
 * field values. A null argument at the top level throws ArgumentNullException.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;


namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public static class ThumbnailSettingsTemplateMapper
	{
		public static void MapToModel(ThumbnailSettingsEntity entity, ThumbnailSettingsTemplateModel model)
		{
			if (entity == null)
			{
				throw new ArgumentNullException(nameof(entity));
			}

			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			model.IsToggleSelection = entity.IsToggleSelection;
			// MapByName relies on ThumbnailSize and the entity's size enum sharing member names.
			model.ThumbnailSize = EnumConverter.MapByName<ThumbnailSize>(entity.ThumbnailSize);
			// Axis settings are replaced with new objects rather than updated, so references held
			// to the previous axis objects no longer reflect the model.
			model.XSettings = ThumbnailAxisSettingsTemplateMapper.MapToModel(entity.XSettings);
			model.YSettings = ThumbnailAxisSettingsTemplateMapper.MapToModel(entity.YSettings);
		}

		public static void MapToEntity(ThumbnailSettingsTemplateModel model, ThumbnailSettingsEntity entity)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			if (entity == null)
			{
				throw new ArgumentNullException(nameof(entity));
			}

			entity.IsToggleSelection = model.IsToggleSelection;
			// The reverse conversion also goes by member name, into ThumbnailSizeDal.
			entity.ThumbnailSize = EnumConverter.MapByName<ThumbnailSizeDal>(model.ThumbnailSize);
			entity.XSettings = ThumbnailAxisSettingsTemplateMapper.MapToEntity(model.XSettings);
			entity.YSettings = ThumbnailAxisSettingsTemplateMapper.MapToEntity(model.YSettings);
		}

		public static ThumbnailSettingsTemplateModel MapToModel(ThumbnailSettingsEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException(nameof(entity));
			}

			var thumbnailSettingsTemplateModel = new ThumbnailSettingsTemplateModel();

			// Filling happens through the two-argument overload, so any field it maps is mapped
			// identically here.
			MapToModel(entity, thumbnailSettingsTemplateModel);

			return thumbnailSettingsTemplateModel;
		}

		public static ThumbnailSettingsEntity MapToEntity(ThumbnailSettingsTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			var thumbnailSettingEntity = new ThumbnailSettingsEntity();

			MapToEntity(model, thumbnailSettingEntity);

			return thumbnailSettingEntity;
		}
	}
}
