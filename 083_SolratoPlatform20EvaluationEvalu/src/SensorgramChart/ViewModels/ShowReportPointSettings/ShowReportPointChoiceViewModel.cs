// ReSharper disable InconsistentNaming
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.ShowReportPointSettings
{
    public class ShowReportPointChoiceViewModel:Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier
// ReSharper restore InconsistentNaming
    {
        /// <summary>
        /// The display name and the shown flags are read-only here, while IsSelected writes through
        /// to this model.
        /// </summary>
        private ShowReportPointChoiceModelBase Model { get; }

        public ShowReportPointChoiceViewModel(ShowReportPointChoiceModelBase model)
        {
            Model = model;
        }

        public string DisplayName => Model.DisplayName;

        public bool IsReportPointsShown => Model.IsReportPointsShown;

        public bool IsReportPointLabelShown => Model.IsReportPointLabelShown;

        /// <summary>
        /// This is internal, so selection is changed through the owning choices view model, which
        /// keeps the flags of the old and new choices in step.
        /// </summary>
        internal bool IsSelected {
            get => Model.IsSelected;
            set => Model.IsSelected = value;
        }
    }
}
