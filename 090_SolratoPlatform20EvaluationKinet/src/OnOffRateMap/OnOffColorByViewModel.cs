/*
 * Holds the color-by setting of the on/off rate map: which result-table column colors the fitted
 * series, and that column's distinct values, which decide colors and legend entries. Update
 * rebuilds the offered choices from the fitted series and then calls
 * SynchronizeDistinctItemsAndValues. That method evaluates the selected column for every fitted
 * series and fills the sorted value list used by ColorFor, plus per-view value lists with their
 * group keys. The selection lives on the model, so it survives rebuilding the choices while its
 * column is still offered.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Solrato.Platform20.Common.PropertyChangedSupport;
    using Solrato.Platform20.Common.Resources.Styles;
    using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
    using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

    public class OnOffColorByViewModel : PropertyChangedNotifier, IOnOffColorByBaseCallback
    {
        private readonly OnOffRateModel _model;

        private readonly IOnOffColorByCallback _callback;

        private List<OnOffColorByItem> _fittedSeriesColorByItems;
        /// <summary>
        /// Null until SynchronizeDistinctItemsAndValues runs, so ColorFor with a non-null value
        /// must be called after it.
        /// </summary>
        private List<object> _distinctValues;
        private readonly IGxPFeature _gxPFeature;
        public IEnumerable<ColorByValueWithSourceGroups> DistinctAffinityValues { get; private set; }

        public IEnumerable<ColorByValueWithSourceGroups> DistinctKineticValues { get; private set; }

        public IEnumerable<OnOffColorByChoiceViewModel> ColorByChoices { get; private set; }

        protected IEnumerable<object> DistinctValues { get; set; }

        public OnOffColorByChoiceViewModel SelectedColorByChoice
        {
            get
            {
                // Falls back to the first choice when the model's column is not offered.
                // ColorByChoices must already be set and non-empty here, or First throws.
                return ColorByChoices.SingleOrDefault(c => Equals(c.Column, _model.SelectedColorByChoice)) ?? ColorByChoices.First();
            }

            set
            {
                // Null is ignored, so when FirstOrDefault finds no choice the model keeps its
                // previous column.
                if (value == null)
                {
                    return;
                }

                if (Equals(value.Column, _model.SelectedColorByChoice))
                {
                    return;
                }

                // The model is updated first, the values are then re-synchronized for the new
                // column, and only then is the callback told, so the callback sees the new colors.
                _model.SelectedColorByChoice = value.Column;
                SynchronizeDistinctItemsAndValues();
                _callback.UpdateAfterColorChanged();
                RaisePropertyChanged(() => SelectedColorByChoice);
            }
        }

        public bool IsLocked
        {
            get { return _gxPFeature.IsLocked; }
        }

        public bool IsLockable
        {
            get { return _gxPFeature.IsLockable; }
        }

        internal OnOffColorByViewModel(
            OnOffRateModel model,
            IOnOffColorByCallback callback,
            IGxPFeature gxPFeature)
        {
            _model = model;
            _callback = callback;
            _gxPFeature = gxPFeature;
        }

        private List<SeriesModel> GetFittedSeries()
        {
            // Only series with a kinetics or an affinity fit count, and hidden series are
            // included.
            return _model.VisibleAndHiddenSeriesModels.Where(s => s.FitExistsKinetics || s.FitExistsAffinity).ToList();
        }

        private void CreateColorByChoices()
        {
            var injectColumns = ResultTableChoices.CreateInjectVariableChoices();
            // Inject-variable columns are adjusted to the fitted series before choices are built
            // from them.
            ResultTableChoices.UpdateInjectColumns(injectColumns, GetFittedSeries());

            // Series name is the only general column offered, followed by the inject-variable
            // columns. Each choice evaluates the fitted series to decide whether it is Visible.
            var allChoices = ResultTableChoices.CreateGeneralChoices(new List<GeneralColumn>{GeneralColumn.SeriesName}).Items.Concat(injectColumns.Items).Select(item => new OnOffColorByChoiceViewModel(item, GetFittedSeries())).ToList();
            var visibleChoices = allChoices.Where(c => c.Visible).ToList();
            // If no choice varies across series, choices whose name contains "Solution" are
            // offered. Failing those, only the first choice is offered, and with no choices at all
            // the list stays empty.
            if (!visibleChoices.Any())
            {
                // No contribution from color by source itself, show solution
                visibleChoices = allChoices.Where(c => c.DisplayName.Contains("Solution")).ToList();
                if (!visibleChoices.Any())
                {
                    // No solution either, show the number column as fallback
                    visibleChoices = allChoices.Take(1).ToList();
                }
            }

            ColorByChoices = visibleChoices;
            // A selection that is no longer offered is replaced through the setter, which also
            // re-synchronizes values and calls back. A still-valid selection only gets a
            // notification.
            if (!IsSelectedColorByChoiceValid)
            {
                SelectedColorByChoice = ColorByChoices.FirstOrDefault();
            }
            else
            {
                RaisePropertyChanged(() => SelectedColorByChoice);
            }

            RaisePropertyChanged(() => ColorByChoices);
        }

        private bool IsSelectedColorByChoiceValid
        {
            get
            {
                return ColorByChoices.Any(c => Equals(c.Column, _model.SelectedColorByChoice));
            }
        }

        public void RecreateChoices()
        {
            CreateColorByChoices();
        }

        public void Update()
        {
            CreateColorByChoices();

            SynchronizeDistinctItemsAndValues();
        }

        public void SynchronizeDistinctItemsAndValues()
        {
            // Series whose value is null are dropped before sorting. OrderBy uses the default
            // comparer on the raw values, so the selected column's values must be comparable with
            // one another.
            _fittedSeriesColorByItems = GetFittedSeries().Select(CreateColorByItem).Where(v => v.Value != null).OrderBy(v => v.Value).ToList();

            // Distinct values in sorted order; a value's index here selects its curve color. For
            // example, values 5, 1, 5 sort to 1, 5, 5 and give [1, 5], so 1 gets color index 0 and
            // 5 gets index 1.
            _distinctValues = _fittedSeriesColorByItems.GroupBy(i => i.Value).Select(g => g.Key).ToList();

            // Each view keeps only the items visible in it, so its legend lists just the values it
            // shows, each with the group keys of the series carrying it.
            DistinctAffinityValues = _fittedSeriesColorByItems
                .Where(i => i.IsAffinityVisible)
                .GroupBy(i => i.Value)
                .Select(g => new ColorByValueWithSourceGroups(g.Key, g.Select(o => o.GroupKey).ToList()))
                .ToList();
            DistinctKineticValues = _fittedSeriesColorByItems
                .Where(i => i.IsKineticVisible)
                .GroupBy(i => i.Value)
                .Select(g => new ColorByValueWithSourceGroups(g.Key, g.Select(o => o.GroupKey).ToList()))
                .ToList();
        }

        public BrushesAndCommon.ChartColor ColorFor(SeriesModel seriesModel)
        {
            return ColorFor(ValueFor(seriesModel));
        }

        public BrushesAndCommon.ChartColor ColorFor(object value)
        {
            // A null value uses color index 0, the same color as the first distinct value. A value
            // that is not in the list gets IndexOf -1, which is passed on as it is.
            return BrushesAndCommon.ChartColors.CurveColorByIndex(value != null ? _distinctValues.IndexOf(value) : 0);
        }

        public object ValueFor(SeriesModel seriesModel)
        {
            return SelectedColorByChoice.ValueFor(seriesModel);
        }

        public static string TextFor(object value)
        {
            var result = value?.ToString();
            // Both null and an empty string show as "(None)".
            if (string.IsNullOrEmpty(result))
            {
                result = "(None)";
            }

            return result;
        }

        private OnOffColorByItem CreateColorByItem(SeriesModel seriesModel)
        {
            // Visibility in each view is asked of the callback series by series.
            return new OnOffColorByItem(seriesModel.GroupKey, ValueFor(seriesModel), _callback.IsAffinityVisible(seriesModel), _callback.IsKineticVisible(seriesModel));
        }
    }
}
