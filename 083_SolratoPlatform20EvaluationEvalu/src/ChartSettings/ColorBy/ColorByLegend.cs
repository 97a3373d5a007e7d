/*
 * Builds the chart legend for the current colour-by choice and records which legend entry each
 * curve maps to. Curves are grouped by the choice's formatted value. The first curve seen with a
 * given value sets that group's sort value and draws a fresh legend key. Entries are then ordered
 * with a natural sort on the sort values and coloured through the settings.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    public class ColorByLegend
    {
        private readonly ColorByViewModel _settings;

        public ColorByLegend(ColorByViewModel settings)
        {
            _settings = settings;
        }

        public CurveKeyToLegendKeyMap CurveKeyToLegendKeyMap { get; private set; }

        public LegendViewModel CreateLegendItems(List<ICurveModel> curves)
        {
            var colorToColoredValueDictionary = new Dictionary<string, object>();
            var curveFormattedValueToLegendKeyDictionary = new Dictionary<string, int>();

            // The map is replaced on every call, so it holds only the curves passed in.
            CurveKeyToLegendKeyMap = new CurveKeyToLegendKeyMap();

            // Legend keys restart on each call and are handed out in first-seen order: for curves
            // valued "B", "A", "B", the value "B" gets its key before "A", and the third curve
            // reuses the key of "B".
            LegendItem.InitLegendKey();
            foreach (ICurveModel curveModel in curves)
            {
                string key = _settings.SelectedColorByChoice.ValueFor(curveModel);

                // Later curves with the same formatted value share the entry created by the first
                // one, and their own sort values are ignored.
                if (!colorToColoredValueDictionary.ContainsKey(key))
                {
                    colorToColoredValueDictionary[key] = _settings.SelectedColorByChoice.OrderByValue(curveModel);
                    curveFormattedValueToLegendKeyDictionary[key] = LegendItem.NewLegendKey();
                }
                
                CurveKeyToLegendKeyMap.SetCurveKeyToLegendKeyMapping(curveModel.CurveKey,
                    curveFormattedValueToLegendKeyDictionary[key]);
            }

            return new LegendViewModel
            {
                Title = _settings.SelectedColorByChoice.DisplayName,
                LegendItems = colorToColoredValueDictionary.OrderBy(m => m.Value, NaturalSortComparer.Default).Select(
                        keyValuePair => new LegendItem(curveFormattedValueToLegendKeyDictionary[keyValuePair.Key],
                            LegendText(keyValuePair), ChartColors.GetBrushFromColor(_settings.GetColorForKey(keyValuePair.Key))))
                    .ToList<ILegendItem>()
            };
        }

        private static string LegendText(KeyValuePair<string, object> keyValuePair)
        {
            // Control-type values are shown by their display name; any other value shows its
            // formatted text.
            if (keyValuePair.Value is ControlDataModelType)
                return ((ControlDataModelType)keyValuePair.Value).ToDisplayName();

            return keyValuePair.Key;
        }
    }
}
