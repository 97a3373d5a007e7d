/*
 * Converts the whole choice list between its entity form and its template form. Each element goes
 * through the single-choice mapper, and list order is kept.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings.Template {
	internal static class ShowReportPointChoicesTemplateMapper {
		public static ShowReportPointChoicesTemplateModel MapToModel( ShowReportPointChoicesEntity entity ) {
			var model = new ShowReportPointChoicesTemplateModel();
			// AddRange fills the list created by the template model's constructor, because
			// ReportPointModels has a private setter.
			model.ReportPointModels.AddRange( entity.ReportPointChoiceEntities.Select( ShowReportPointChoiceTemplateMapper.MapToModel ) );
			return model;
		}

		public static ShowReportPointChoicesEntity MapToEntity( ShowReportPointChoicesTemplateModel model ) {
			// ToList builds a new list, so the entity and the template model do not share a list.
			return new ShowReportPointChoicesEntity {
				ReportPointChoiceEntities = model.ReportPointModels.Select( ShowReportPointChoiceTemplateMapper.MapToEntity ).ToList()
			};
		}
	}
}
