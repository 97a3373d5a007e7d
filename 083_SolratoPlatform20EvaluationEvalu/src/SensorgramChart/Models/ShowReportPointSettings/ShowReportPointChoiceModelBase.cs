/*
 * Base for one report-point display choice. It reads selection and choice type straight from the
 * wrapped entity, while subclasses fix the display name and whether markers and labels are shown.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings {
	public abstract class ShowReportPointChoiceModelBase {
		public abstract bool IsReportPointsShown { get; }
		public abstract bool IsReportPointLabelShown { get; }

		protected ShowReportPointChoiceModelBase( ShowReportPointChoiceEntity entity ) {
			Entity = entity;
		}

		protected ShowReportPointChoiceEntity Entity { get; set; }

		public string DisplayName { get; protected set; }

		/// <summary>
		/// The setter writes to the wrapped entity, so the change outlives this wrapper instance.
		/// </summary>
		public bool IsSelected {
			get { return Entity.IsSelected; }
			set { Entity.IsSelected = value; }
		}

		public ShowReportPointChoiceType ShowReportPointChoiceType {
			get { return Entity.ShowReportPointChoiceType; }
		}
	}
}
