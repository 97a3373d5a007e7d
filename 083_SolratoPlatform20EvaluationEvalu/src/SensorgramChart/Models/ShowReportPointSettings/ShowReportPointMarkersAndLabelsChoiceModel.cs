/*
 * Report-point choice that shows both the markers and their labels. Its display name is a fixed
 * constant, and its default entity carries the markers-and-labels type, unselected.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings {
	internal class ShowReportPointMarkersAndLabelsChoiceModel : ShowReportPointChoiceModelBase
	{
		public const string DisplayNameConstant = "Show markers and labels";

		public ShowReportPointMarkersAndLabelsChoiceModel( ShowReportPointChoiceEntity entity )
			: base( entity )
		{
			DisplayName = DisplayNameConstant;
		}

		public override bool IsReportPointsShown
		{
			get
			{
				return true;
			}
		}

		public override bool IsReportPointLabelShown
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// ShowReportPointChoicesModel.CreateDefaultEntity uses this as the third entry of the
		/// default choice list.
		/// </summary>
		public static ShowReportPointChoiceEntity CreateDefaultEntity()
		{
			return new ShowReportPointChoiceEntity {
				ShowReportPointChoiceType = ShowReportPointChoiceType.ShowReportPointMarkersAndLabels,
				IsSelected = false
			};
		}
	}
}
