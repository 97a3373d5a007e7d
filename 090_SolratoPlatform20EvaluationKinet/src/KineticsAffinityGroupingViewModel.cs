/*
 * Exposes the grouping settings of a kinetics/affinity evaluation to the view. A change of
 * grouping mode is written to the model, reported through the callback, and followed by a refresh
 * of the nested GroupingViewModel. That view model is created on first use with this object as its
 * parent. Lock state and the series count are read from the model on each access.
 */
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class KineticsAffinityGroupingViewModel : NotExpandableSettingItemViewModelBase, IParentGroupingViewModel
    {
        private readonly KineticsAffinityModel _model;
        private readonly IKineticsAffinityGroupingViewModelCallback _callback;
        private GroupingViewModel _groupingViewModel;

        public GroupingViewModel GroupingViewModel
        {
            get
            {
                // Created lazily on first access and reused afterwards.
                return _groupingViewModel ??
                       (_groupingViewModel =
                        new GroupingViewModel(_model.GroupingModel, this));
            }
        }

        public bool IsLocked
        {
            get { return _model.GxPFeature.IsLocked; }
        }

        public bool IsLockable
        {
            get { return _model.GxPFeature.IsLockable; }
        }

        public string SeriesCountDisplayString
        {
            get
            {
                // Counts visible and hidden series together, formatted with the current culture.
                return 
                    _model.VisibleAndHiddenSeriesModels.Count.ToString(
                        CultureInfo.CurrentCulture);
            }
        }

        public KineticGroupingMode GroupingMode
        {
            get { return _model.GroupingMode; }

            set
            {
                // An equal value returns early, so no busy cursor, callback, notification or
                // refresh occurs.
                if (_model.GroupingMode == value)
                {
                    return;
                }

                Common.Services.BusyMouseCursor.Show();
                
                // The model is updated before the callback and the refresh, so both see the new
                // mode.
                _model.GroupingMode = value;
                _callback.GroupingModeChanged();

                RaisePropertyChanged(() => GroupingMode);
                RaisePropertyChanged(() => SeriesCountDisplayString);

                GroupingViewModel.Refresh();                
            }
        }

        public string GroupingChoicesDisplayString
        {
            get
            {
                return GroupingViewModel.GroupingChoicesDisplayString;
            }
        }

        public KineticsAffinityGroupingViewModel(KineticsAffinityModel model, IKineticsAffinityGroupingViewModelCallback callback)
        {
            _model = model;
            _callback = callback;
        }

        public void GroupingIncludedChanged()
        {            
        }

        /// <summary>
        /// After a filter change, this regroups and re-reads the count; the grouping mode is not
        /// touched.
        /// </summary>
        public void UpdateAfterFilterChanged()
        {
            GroupingViewModel.Refresh();
            RaisePropertyChanged(() => SeriesCountDisplayString);
        }
    }
}
