/*
 * Plain data holders for a report-point choice template: one carries a choice type and a selection
 * flag, and the other carries a list of these.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings.Template {
	public class ShowReportPointChoiceTemplateModel {
		public ShowReportPointChoiceType ShowReportPointChoiceType { get; set; }
		public bool IsSelected { get; set; }
	}

	public class ShowReportPointChoicesTemplateModel {
		public List<ShowReportPointChoiceTemplateModel> ReportPointModels { get; private set; }

		/// <summary>
		/// The list is created here and cannot be replaced from outside, so mappers add into it
		/// instead of assigning it.
		/// </summary>
		public ShowReportPointChoicesTemplateModel() {
			ReportPointModels = new List<ShowReportPointChoiceTemplateModel>();
		}
	}
}
