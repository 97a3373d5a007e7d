/*
 * Offers one color-by option for a general variable column, chosen by a GeneralVariableType. The
 * constructor passes the type's display name to the base choice and fills ColorMap with fixed
 * value-to-color pairs for the channel, sensorgram type, step purpose and marker columns, and adds
 * no pairs for other types. CreateColorByToAdd yields at most one ColorByChoiceViewModel over a
 * GeneralVariableSource, and yields nothing if the given roots already hold a source for the same
 * column type.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using ChartColor = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon.ChartColor;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    public class GeneralColorByChoice:ColorByChoice
    {
        /// <summary>
        /// Set once in the constructor, this decides both which colors are mapped and which
        /// existing sources count as duplicates.
        /// </summary>
        readonly GeneralVariableType _columnType;
        internal GeneralColorByChoice(GeneralVariableType columnType): base(EnumDisplayNames.ToDisplayName(columnType))
        {
            _columnType = columnType;
            SetupColorMap();
        }

        void SetupColorMap()
        {
            // These checks are separate, but one type can match only one of them, so at most one
            // group of pairs is added. Channel values are keyed by their number as text, so
            // channel 3 is looked up as "3".
            if (_columnType == GeneralVariableType.Channel)
            {
                ColorMap.Add("1", ChartColor.Channel1);
                ColorMap.Add("2", ChartColor.Channel2);
                ColorMap.Add("3",  ChartColor.Channel3);
                ColorMap.Add("4",  ChartColor.Channel4);
                ColorMap.Add("5", ChartColor.Channel5);
                ColorMap.Add("6",  ChartColor.Channel6);
                ColorMap.Add("7",  ChartColor.Channel7);
                ColorMap.Add("8",  ChartColor.Channel8);
            }
            if (_columnType == GeneralVariableType.Type)
            {
                // The keys are the sensorgram types' display names, so lookups must use that same
                // display text rather than the enum member names.
                ColorMap.Add(SensorgramType.Act.ToDisplayName(), ChartColor.SensorgramAct);
                ColorMap.Add(SensorgramType.Ref.ToDisplayName(), ChartColor.SensorgramRef);
                ColorMap.Add(SensorgramType.RefSub.ToDisplayName(), ChartColor.SensorgramRefSub);
                ColorMap.Add(SensorgramType.Corr.ToDisplayName(), ChartColor.SensorgramCorr);
            }
            if (_columnType == GeneralVariableType.AnalysisStepPurpose)
            {
                ColorMap.Add("Conditioning", ChartColor.StepConditioning);
                ColorMap.Add("Analysis", ChartColor.StepAnalysis);
                ColorMap.Add("Startup", ChartColor.StepStartup);
                ColorMap.Add("SolventCorrection", ChartColor.StepSolventCorrection);
                ColorMap.Add("General", ChartColor.StepGeneral);
            }
            if (_columnType == GeneralVariableType.Markers)
            {
                ColorMap.Add("None", ChartColor.MarkerNone);
            }
        }

        public override IEnumerable<ColorByChoiceViewModel> CreateColorByToAdd(IList<ColorByChoiceViewModel> targetRoots)
        {
            // Because this is an iterator, the check runs only when the result is enumerated, so
            // it sees targetRoots as they are at that moment. Roots whose source is another kind
            // are skipped.
            if (targetRoots.Select(r => r.PointSource).Where(c => c is GeneralVariableSource).Cast<GeneralVariableSource>().Any(c => c.ColumnType == _columnType))
            {
                yield break;
            }
            var displayName = EnumDisplayNames.ToDisplayName(_columnType);
            yield return new ColorByChoiceViewModel(new GeneralVariableSource(_columnType), this, displayName);
        }
    }
}
