/*
 * Binds the plot's curve grouping mode to the view and keeps the panel title, choice visibility
 * and channel-vs-channel availability in step with the model. The view model extends the shared
 * grouping view model over the plot model's grouping model, so base refreshes and this class's
 * mode changes act on the same state. A mode change goes to the model first, then raises
 * notifications, may notify the callback, and ends with a full Refresh.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class PlotGroupingViewModel : GroupingViewModel
    {
        private readonly PlotModel _model;
        private readonly IPlotGroupingViewModelCallback _callback;

        public bool IsLocked => _model.GxPFeature.IsLocked;

        public bool IsLockable => _model.GxPFeature.IsLockable;

        public bool EnableChByChGroupChoice => !_model.IsSingleChannelData;

        public PlotCurveGroupingMode GroupingMode
        {
            get { return _model.GroupingMode; }
            set
            {
                // Setting the current mode again returns here, so there is no busy cursor, no
                // notifications and no callback.
                if (_model.GroupingMode == value)
                {
                    return;
                }

                BusyMouseCursor.Show();
                var previousMode = _model.GroupingMode;

                _model.SetGroupingMode(value);
                RaisePropertyChanged(() => GroupingMode);
                UpdateTitle(GroupingModeDisplayString);
                RaisePropertyChanged(() => IsVisibleGroupingChoices);
                // The callback runs for every new mode except Custom; Custom still triggers it
                // when leaving ChannelByChannel. For example, Channel to Custom skips the
                // callback, while ChannelByChannel to Custom calls it.
                if (_model.GroupingMode != PlotCurveGroupingMode.Custom || previousMode == PlotCurveGroupingMode.ChannelByChannel)
                {
                    _callback.GroupingModeChanged();
                }
                Refresh();
            }
        }

        public string GroupingModeDisplayString
        {
            get
            {
                // Channel and Custom show their enum names, and the other two modes map to fixed
                // text. Any other enum value throws InvalidOperationException, which would also
                // break the constructor and Refresh, since both build the title from this.
                switch (GroupingMode)
                {
                    // Need these strings for legacy reasons
                    // It is not good to have strings in code, but we will have to deal with it anyhow.
                    case PlotCurveGroupingMode.Channel:
                        return GroupingMode.ToString();
                    case PlotCurveGroupingMode.AllCurves:
                        return "All together";
                    case PlotCurveGroupingMode.ChannelByChannel:
                        return "Channel vs channel";
                    case PlotCurveGroupingMode.Custom:
                        return GroupingMode.ToString();
                }
                throw new InvalidOperationException("Invalid grouping mode.");
            }
        }

        public bool IsVisibleGroupingChoices => GroupingMode == PlotCurveGroupingMode.Custom;

        public bool IsVisibleGroupingChannelVsChannel => _model.PlotFeatureAvailability.IsGroupingChannelVsChannelFeatureAvailable;

        public PlotGroupingViewModel(PlotModel model, IPlotGroupingViewModelCallback callback) :
            base(model.GroupingModel, callback)
        {
            _model = model;
            _callback = callback;
            UpdateTitle(GroupingModeDisplayString);
        }

        /// <summary>
        /// Runs the base refresh, then re-raises the channel-vs-channel flag and rebuilds the
        /// title, because both depend on plot model state the base does not track.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            RaisePropertyChanged(() => EnableChByChGroupChoice);
            UpdateTitle(GroupingModeDisplayString);
        }
    }
}
