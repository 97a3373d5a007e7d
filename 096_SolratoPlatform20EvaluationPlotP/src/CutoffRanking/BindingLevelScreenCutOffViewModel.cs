/*
 * Table view model for the binding-level screen mode. The base class builds one BindingLevelCutOff
 * per curve group, each wired to that group's boundary in BoundariesSettings and labelled with the
 * group key. It also exposes three marker setting indexes. Changing any of them writes the shared
 * BoundariesSettings, makes every row recalculate, and then reports the change to the cut-off
 * callback with the matching column type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public class BindingLevelScreenCutOffViewModel : CurveCutOffViewModel<BindingLevelCutOff>
    {
        /// <summary>
        /// Kept for the single BindingLevelUpdated notification after rows are refreshed. The same
        /// callback is also handed to every row and to the base class.
        /// </summary>
        private readonly ICutOffCallback _cutOffCallback;
        private readonly BoundariesSettings _model;

        /// <summary>
        /// The factory runs once per group, so each row gets its own boundary from
        /// model.BindingLevelBoundaryFor but shares the callback and the GxP feature.
        /// </summary>
        public BindingLevelScreenCutOffViewModel(
            BoundariesSettings model,
            IGroupSelector groupSelector,
            ICutOffCallback cutOffCallback,
            IGxPFeature gxPFeature
        )
            : base(g => new BindingLevelCutOff(model.BindingLevelBoundaryFor(g), cutOffCallback, gxPFeature)
            {
                GroupName = g.GroupKey
            }, groupSelector, cutOffCallback)
        {
            _model = model;
            _cutOffCallback = cutOffCallback;
        }

        /// <summary>
        /// Each read builds a new DoubleCollection from the integer indexes.
        /// </summary>
        public static DoubleCollection AvailableSlopeSettingIndexes =>
            AsDoubleCollection(BoundariesSettings.AvailableSlopeSettingIndexes);

        /// <summary>
        /// Min and Max are taken as the first and last items, so they are the true bounds only if
        /// the indexes are listed in ascending order. An empty list would make First and Last
        /// throw.
        /// </summary>
        public double SlopeSettingMin => AvailableSlopeSettingIndexes.First();
        public double SlopeSettingMax => AvailableSlopeSettingIndexes.Last();

        public static DoubleCollection AvailableSlowDissociationSettingIndexes =>
            AsDoubleCollection(BoundariesSettings.AvailableSlowDissociationSettingIndexes);

        public double SlowDissociationSettingsMin => AvailableSlowDissociationSettingIndexes.First();
        public double SlowDissociationSettingsMax => AvailableSlowDissociationSettingIndexes.Last();

        public static DoubleCollection AvailableRLargerThanRmaxSettingIndexes =>
            AsDoubleCollection(BoundariesSettings.AvailableRmaxSettingIndexes);

        public double RLargerThanRmaxSettingsMin => AvailableRLargerThanRmaxSettingIndexes.First();
        public double RLargerThanRmaxSettingsMax => AvailableRLargerThanRmaxSettingIndexes.Last();

        private static DoubleCollection AsDoubleCollection(IEnumerable<int> values)
        {
            var result = new DoubleCollection();
            foreach (var value in values)
            {
                result.Add(value);
            }
            return result;
        }

        public int SlopeSetting
        {
            get => _model.SlopeSettingIndex;
            set
            {
                // An unchanged index returns early, so no row recalculates and no callback fires.
                if (_model.SlopeSettingIndex == value)
                {
                    return;
                }
                // The index is stored before the refresh because the rows recalculate from the
                // shared settings. The property change is raised only after every row is updated.
                _model.SlopeSettingIndex = value;
                UpdateBindingBehaviorMarkerSettings(BoundaryColumnType.Slope);
                RaisePropertyChanged(() => SlopeSetting);
            }
        }

        public int SlowDissociationSetting
        {
            get => _model.SlowDissociationSettingIndex;
            set
            {
                if (_model.SlowDissociationSettingIndex == value)
                {
                    return;
                }
                _model.SlowDissociationSettingIndex = value;
                UpdateBindingBehaviorMarkerSettings(BoundaryColumnType.SlowDissociation);
                RaisePropertyChanged(() => SlowDissociationSetting);
            }
        }

        public int RLargerThanRmaxSetting
        {
            get => _model.RLargerThanRmaxSettingIndex;
            set
            {
                if (_model.RLargerThanRmaxSettingIndex == value)
                {
                    return;
                }
                _model.RLargerThanRmaxSettingIndex = value;
                UpdateBindingBehaviorMarkerSettings(BoundaryColumnType.RLargerThanRmax);
                RaisePropertyChanged(() => RLargerThanRmaxSetting);
            }
        }


        private void UpdateBindingBehaviorMarkerSettings(BoundaryColumnType type)
        {
            // Before the base class has built any rows, nothing is refreshed and the callback is
            // not told either. The new index simply stays in the settings.
            if (Boundaries == null)
            {
                return;
            }
            foreach (var boundary in Boundaries)
            {
                boundary.UpdateBindingBehaviorMarkerPoints();
            }
            // Fires once after all rows are updated, not once per row.
            _cutOffCallback.BindingLevelUpdated(type);
        }
    }
}
