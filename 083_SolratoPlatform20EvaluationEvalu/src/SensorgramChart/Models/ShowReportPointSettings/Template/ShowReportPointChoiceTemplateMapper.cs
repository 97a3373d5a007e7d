/*
 * Copies a single report-point choice between its stored entity and its template form, field by
 * field in both directions. A round trip therefore keeps the choice type and the selection flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings.Template {
	class ShowReportPointChoiceTemplateMapper {
		/// <summary>
		/// A null argument fails on the first property read.
		/// </summary>
		public static ShowReportPointChoiceTemplateModel MapToModel( ShowReportPointChoiceEntity entity ) {
			return new ShowReportPointChoiceTemplateModel {
				IsSelected = entity.IsSelected,
				ShowReportPointChoiceType = entity.ShowReportPointChoiceType,
			};
		}

		public static ShowReportPointChoiceEntity MapToEntity( ShowReportPointChoiceTemplateModel model ) {
			return new ShowReportPointChoiceEntity {
				IsSelected = model.IsSelected,
				ShowReportPointChoiceType = model.ShowReportPointChoiceType,
			};
		}
	}
}
