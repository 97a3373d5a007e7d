/*
 * Grouping panel view model for epitope binning. It is built on the shared grouping model and adds
 * a mode switch between the default grouping and all curves together. The mode is stored on
 * `EpitopeBinningModel`, not here. The panel title always mirrors `ToDisplayString` of the current
 * mode. It is set in the constructor, on each mode change and after every `Refresh`.
 */
using System;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveGrouping
{
    public class EpitopeBinningGroupingViewModel : GroupingViewModel
    {
        private readonly EpitopeBinningModel _epitopeBinningModel;
        private readonly IEpitopeBinningGroupingViewModelCallback _callback;

        public EpitopeBinningGroupingViewModel(EpitopeBinningModel epitopeBinningModel, IEpitopeBinningGroupingViewModelCallback callback)
            : base(epitopeBinningModel.GroupingModel, callback)
        {
            _epitopeBinningModel = epitopeBinningModel;
            _callback = callback;
            UpdateTitle(GroupingModeDisplayString);
        }

        public bool IsLocked => _epitopeBinningModel.GxPFeature.IsLocked;

        public bool IsLockable => _epitopeBinningModel.GxPFeature.IsLockable;


        public EpitopeBinningCurveGroupingMode GroupingMode
        {
            get => _epitopeBinningModel.GroupingMode;
            set
            {
                // Re-setting the current mode returns before the busy cursor, callback,
                // notification or refresh run.
                if (_epitopeBinningModel.GroupingMode == value)
                {
                    return;
                }

                // The model is updated before the callback and refresh, so both read the new mode.
                BusyMouseCursor.Show();
                _epitopeBinningModel.GroupingMode = value;
                _callback.GroupingModeChanged();
                RaisePropertyChanged(() => GroupingMode);
                UpdateTitle(GroupingModeDisplayString);
                Refresh();
            }
        }

        public string GroupingModeDisplayString => ToDisplayString(GroupingMode);

        /// <summary>
        /// Default shows its enum name and AllCurves shows "All together".
        /// </summary>
        public static string ToDisplayString(EpitopeBinningCurveGroupingMode groupingMode)
        {
            switch (groupingMode)
            {
                case EpitopeBinningCurveGroupingMode.Default:
                    return groupingMode.ToString();
                case EpitopeBinningCurveGroupingMode.AllCurves:
                    return "All together";
                default:
                    // Any other enum value throws. A new mode therefore needs a case here, or the
                    // constructor and every title update will fail for it.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// The title is reapplied after the base refresh so that it keeps the mode text.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            UpdateTitle(GroupingModeDisplayString);
        }
    }
}
