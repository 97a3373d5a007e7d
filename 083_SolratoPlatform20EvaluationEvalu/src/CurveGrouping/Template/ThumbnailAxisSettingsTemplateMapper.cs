/*
 * Converts one axis's scale settings between the stored entity and the template model. The float
 * bounds copy straight across, and the scale mode is translated between the model enum and the
 * entity enum.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;


namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	internal static class ThumbnailAxisSettingsTemplateMapper
	{
		public static ThumbnailAxisSettingsTemplateModel MapToModel(ThumbnailAxisSettingsEntity entity)
		{
			return new ThumbnailAxisSettingsTemplateModel
			{
				ManualMax = entity.ManualMax,
				ManualMin = entity.ManualMin,
				ScaleMode = EnumConverter.MapByName<ScaleMode>(entity.ScaleMode)
			};
		}

		public static ThumbnailAxisSettingsEntity MapToEntity(ThumbnailAxisSettingsTemplateModel model)
		{
			return new ThumbnailAxisSettingsEntity
			{
				ManualMax = model.ManualMax,
				ManualMin = model.ManualMin,
				ScaleMode = EnumConverter.MapByName<ScaleModeDal>(model.ScaleMode)
			};
		}
	}
}
