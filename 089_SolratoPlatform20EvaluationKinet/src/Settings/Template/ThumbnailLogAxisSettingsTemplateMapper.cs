/*
 * Converts thumbnail log-axis settings between the stored curve-grouping entity and the template
 * model. The logarithmic-scale flag is the only value carried. Both directions throw
 * ArgumentNullException on null input.
 */
using System;
using CurveGrouping = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	internal static class ThumbnailLogAxisSettingsTemplateMapper
	{
		public static ThumbnailLogAxisSettingsTemplateModel MapToModel (CurveGrouping.ThumbnailLogAxisSettingsEntity entity)
		{
			if (entity == null) {
				throw new ArgumentNullException ("entity");
			}

			return new ThumbnailLogAxisSettingsTemplateModel {
				IsLogarithmicScale = entity.IsLogarithmicScale
			};
		}

		/// <summary>
		/// Each call returns a new entity, so the model and the entity share no object.
		/// </summary>
		public static CurveGrouping.ThumbnailLogAxisSettingsEntity MapToEntity (ThumbnailLogAxisSettingsTemplateModel model)
		{
			if (model == null) {
				throw new ArgumentNullException ("model");
			}

			return new CurveGrouping.ThumbnailLogAxisSettingsEntity {
				IsLogarithmicScale = model.IsLogarithmicScale
			};
		}
	}
}
