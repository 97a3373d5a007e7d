/*
 * Shows and changes how concentration curves are grouped, serially or in parallel. It reads from
 * and writes to the concentration model, and tells the callback when the mode changes. The group
 * count is not stored here but read from the callback each time. UpdateGroupingCount lets the
 * owner refresh that binding after changes made elsewhere. The lock state comes from the model's
 * GxP feature.
 */
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class ConcentrationGroupingViewModel : NotExpandableSettingItemViewModelBase
    {
        private readonly ConcentrationModel _model;
        private readonly IConcentrationGroupingViewModelCallback _callback;

        public static string SerialGroupingModeText => "Serial";

        public static string ParallelGroupingModeText => "Parallel";

        public string GroupingModeText
        {
            get
            {
                ConcentrationGroupingMode groupingMode = GroupingMode;
                switch (groupingMode)
                {
                    case ConcentrationGroupingMode.Serial:
                        return SerialGroupingModeText;
                    // Every mode other than Serial is shown as "Parallel".
                    default:
                        return ParallelGroupingModeText;
                }
            }
        }

        public int GroupCount => _callback.GroupCount;

        public bool IsLocked => _model.GxPFeature.IsLocked;
        public bool IsLockable => _model.GxPFeature.IsLockable;

        public ConcentrationGroupingMode GroupingMode
        {
            get { return _model.GroupingMode; }
            // There is no equality check, so setting the current mode still updates the model and
            // raises every notification. GroupCount is raised only after the callback has run, so
            // bindings read the count after the change.
            set
            {
                BusyMouseCursor.Show();
                _model.UpdateGroupingMode(value);
                RaisePropertyChanged(() => GroupingMode);
                _callback.GroupingModeChanged();
                RaisePropertyChanged(() => GroupCount);
            }
        }

        public ConcentrationGroupingViewModel(ConcentrationModel model, IConcentrationGroupingViewModelCallback callback)
        {
            _model = model;
            _callback = callback;
        }

        public void UpdateGroupingCount()
        {
            RaisePropertyChanged(() => GroupCount);
        }
    }
}
