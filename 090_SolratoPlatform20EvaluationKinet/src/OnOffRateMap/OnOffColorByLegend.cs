/*
 * Builds the color-by legend for the on/off rate map together with a map from curve group keys to
 * legend keys. Update resets legend key creation and the map, then asks the distinct-values
 * callback for values with their source group keys. It creates one legend item per value, with
 * text and brush from OnOffColorByViewModel, and hands the list, titled with the selected choice's
 * name, to the legends callback. GroupKeyToLegendKeyMap is null until Update first runs and is
 * replaced on every call.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.Comparer;
    using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
    using Solrato.Platform20.Common.JalviRo.Api.Legend;
    using Solrato.Platform20.Common.Resources.Styles;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;

    internal sealed class OnOffColorByLegend
    {
        private readonly OnOffColorByViewModel _settings;
        private readonly ILegendsUpdateCallback _legendsUpdateCallback;
        private readonly Func<IEnumerable<ColorByValueWithSourceGroups>> _distinctValuesCallback;

        public OnOffColorByLegend(OnOffColorByViewModel settings, ILegendsUpdateCallback legendsUpdateCallback,
            Func<IEnumerable<ColorByValueWithSourceGroups>> distinctValuesCallback)
        {
            _settings = settings;
            _legendsUpdateCallback = legendsUpdateCallback;
            _distinctValuesCallback = distinctValuesCallback;
        }

        public CurveKeyToLegendKeyMap GroupKeyToLegendKeyMap { get; private set; }

        public void Update()
        {
            LegendItem.InitLegendKey();
            // The map is created before any item is built, because building each item writes that
            // item's group-key mappings into it.
            GroupKeyToLegendKeyMap = new CurveKeyToLegendKeyMap();
            // The Select runs lazily inside ToList, so all items and mappings are created during
            // this call. Items are ordered by their text with natural sorting, for example "2"
            // before "10".
            _legendsUpdateCallback.UpdateLegends(
                new LegendViewModel
                {
                    Title = _settings.SelectedColorByChoice.DisplayName,
                    LegendItems = _distinctValuesCallback()
                    .Select(colorByValueWithSourceGroups => CreateLegendItemAndUpdateGroupKeyToLegendKeyDictionary(colorByValueWithSourceGroups))
                        .OrderBy(l => l.Text, NaturalSortComparer.Default)
                        .Cast<ILegendItem>()
                        .ToList()
                });
        }

        /// <summary>
        /// The brush comes from the color that OnOffColorByViewModel assigns to the value, so
        /// legend colors match curve colors only after that view model has synchronized its
        /// distinct values.
        /// </summary>
        private LegendItem CreateLegendItemAndUpdateGroupKeyToLegendKeyDictionary(ColorByValueWithSourceGroups colorByValueWithSourceGroups)
        {
            var item = new LegendItem(
                LegendItem.NewLegendKey(),
                OnOffColorByViewModel.TextFor(colorByValueWithSourceGroups.Value),
                BrushesAndCommon.ChartColors.GetBrushFromColor(_settings.ColorFor(colorByValueWithSourceGroups.Value)));
            // Every source group key of this value points to the same legend key, so curves from
            // several groups that share one value share one legend entry.
            foreach (var sourceGroupKey in colorByValueWithSourceGroups.SourceGroupKeys)
            {
                GroupKeyToLegendKeyMap.SetCurveKeyToLegendKeyMapping(new StringKey(sourceGroupKey), item.Key);
            }

            return item;
        }
    }
}
