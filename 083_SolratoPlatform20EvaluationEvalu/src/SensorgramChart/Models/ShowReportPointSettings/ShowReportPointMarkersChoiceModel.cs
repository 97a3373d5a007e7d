/*
 * Report-point choice that shows markers without labels. Its display name is a fixed constant, and
 * its default entity carries the markers type, unselected.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings {
	internal class ShowReportPointMarkersChoiceModel : ShowReportPointChoiceModelBase {
		public const string DisplayNameConstant = "Show markers";

		public ShowReportPointMarkersChoiceModel( ShowReportPointChoiceEntity entity )
			: base( entity ) {
			DisplayName = DisplayNameConstant;
		}

		public override bool IsReportPointsShown {
			get { return true; }
		}

		public override bool IsReportPointLabelShown {
			get { return false; }
		}

		/// <summary>
		/// This is the second entry of the default list built by
		/// ShowReportPointChoicesModel.CreateDefaultEntity, and like the others it starts
		/// unselected.
		/// </summary>
		public static ShowReportPointChoiceEntity CreateDefaultEntity() {
			return new ShowReportPointChoiceEntity {
				ShowReportPointChoiceType = ShowReportPointChoiceType.ShowReportPointMarkers,
				IsSelected = false
			};
		}
	}
}
