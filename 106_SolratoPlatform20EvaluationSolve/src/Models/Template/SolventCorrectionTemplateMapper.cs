/*
 * Converts template settings between the stored entity and the model. The performed flag is copied
 * directly, and both chart captions are delegated to ChartCaptionTemplateMapper, so the two
 * methods mirror each other field by field.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template
{
	public static class SolventCorrectionTemplateMapper
	{
		/// <summary>
		/// The entity must not be null, because its members are read directly.
		/// </summary>
		public static SolventCorrectionTemplateModel MapToModel(SolventCorrectionEntity entity)
		{
			return new SolventCorrectionTemplateModel
				{
					SolventCorrectionPerformed = entity.SolventCorrectionPerformed,
					SolventCorrectionChartCaption = ChartCaptionTemplateMapper.MapToModel(entity.SolventCorrectionChartCaption),
					SensorgramChartCaption = ChartCaptionTemplateMapper.MapToModel(entity.SensorgramChartCaption),
				};
		}

		/// <summary>
		/// The model must not be null, because its members are read directly.
		/// </summary>
		public static SolventCorrectionEntity MapToEntity(SolventCorrectionTemplateModel model)
		{
			return new SolventCorrectionEntity
				{
					SolventCorrectionPerformed = model.SolventCorrectionPerformed,
					SolventCorrectionChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.SolventCorrectionChartCaption),
					SensorgramChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.SensorgramChartCaption),
				};
		}
	}
}
