/*
 * Defines the report point choice under which neither report points nor their labels are drawn,
 * with a fixed display name. Its default entity carries this choice type and is created already
 * selected.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings
{
    internal class ShowNoReportPointsChoiceModel : ShowReportPointChoiceModelBase
    {
        public const string DisplayNameConstant = "No report points shown";

        public ShowNoReportPointsChoiceModel(ShowReportPointChoiceEntity entity) : base(entity)
        {
            DisplayName = DisplayNameConstant;
        }

        /// <summary>
        /// Both flags are fixed overrides and do not depend on the wrapped entity.
        /// </summary>
        public override bool IsReportPointsShown => false;
        public override bool IsReportPointLabelShown => false;

        public static ShowReportPointChoiceEntity CreateDefaultEntity() => new ShowReportPointChoiceEntity
        {
            ShowReportPointChoiceType = ShowReportPointChoiceType.ShowNoReportPoints,
            IsSelected = true
        };
    }
}
