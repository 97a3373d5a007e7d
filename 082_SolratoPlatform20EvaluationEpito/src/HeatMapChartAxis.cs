/*
 * Adapts a heat map axis to a chart axis whose scale runs in whole antibody positions from 0 to
 * the axis's antibody count, with fixed display settings. Range assignments are clamped and
 * widened so the visible window stays inside that span. Two dependencies are registered with the
 * update module: an axis change resets the window to the full span, and a naming change only
 * re-raises range notifications. Both then trigger HeatMapChartAxisChanged.
 */
using System;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation
{
    internal class HeatMapChartAxis : PropertyChangedNotifier, IChartAxis
    {
        private readonly IHeatMapAxis _axis;
        /// <summary>
        /// Holds 0..0 until the first assignment or reset.
        /// </summary>
        private Range _currentRange = new MinMaxRange(0, 0);

        public HeatMapChartAxis(string text, IHeatMapAxis axis, IUpdateModule updater)
        {
            // ResetAxis runs on HeatMapAxisChanged and also recomputes the range; the
            // naming-change handler leaves the range as it is and only refreshes bindings.
            updater.RegisterUpdateDependency(new[] { UpdateTriggers.HeatMapAxisChanged }, ResetAxis, new[] { UpdateTriggers.HeatMapChartAxisChanged });
            updater.RegisterUpdateDependency(new[] { UpdateTriggers.EpitopeBinningAntibodyNamingTypeChanged }, ResetAxisOnNameChange, new[] { UpdateTriggers.HeatMapChartAxisChanged });
            Text = text ?? throw new ArgumentNullException(nameof(text));
            _axis = axis ?? throw new ArgumentNullException(nameof(axis)); 
            Updater = updater ?? throw new ArgumentNullException(nameof(updater));
        }

        public bool Visible => true;
        public string Text { get; }
        public string Unit => "Antibody";
        public bool IsMajorGridLinesShown => false;
        public bool IsMinorGridLinesShown => false;
        public bool IsLogarithmic => false;
        public bool IsAutoScale => false;
        public Range ManualMinMax => new MinMaxRange(0, _axis.AntibodyCount);

        public Range CurrentMinMax
        {
            get
            {
                return _currentRange;
            }
            set
            {
                // Infinite ranges are stored as given, without any clamping.
                if (value.IsInfinite)
                {
                    _currentRange = value;
                }
                else
                {
                    // Note that the minimum value must be >= 0 and the maximum value <= the number of antibodies
                    var targetMin = Math.Max(0, (int)Math.Floor(value.Min));
                    // The maximum is kept at least 1, so a non-empty window always has some width.
                    var targetMax = Math.Max(1, Math.Min(_axis.AntibodyCount, (int)Math.Ceiling(value.Max)));

                    // Slide the window if we're at an end
                    var n = Math.Min(_axis.AntibodyCount, Math.Max(0, (int)Math.Ceiling(value.Max - value.Min)));
                    // A zero-width window is pushed off the edge it touches. Example with 10
                    // antibodies and a value of 10..10.4: targetMin is 10 and targetMax is 10, so
                    // targetMin drops to 9, giving 9..10.
                    if (targetMin == targetMax && _axis.AntibodyCount > 0) // If both are zero, there are no antibodies
                    {
                        if (targetMax == _axis.AntibodyCount)
                        {
                            targetMin--;
                        }
                        else
                        {
                            targetMax++;
                        }
                    }

                    // Clamping shrank the window, so it slides back from the edge it hit. Example
                    // with 10 antibodies and a value of 8.5..12.5: the range clamps to 8..10 and n
                    // is 4, so targetMin becomes 6, giving 6..10. A window touching neither edge
                    // is left as it is.
                    if (targetMax - targetMin < n)
                    {
                        if (targetMax == _axis.AntibodyCount)
                        {
                            targetMin = Math.Max(0, targetMax - n);
                        }
                        else if (targetMin == 0)
                        {
                            targetMax = Math.Min(_axis.AntibodyCount, targetMin + n);
                        }
                    }

                    _currentRange = new MinMaxRange(targetMin, targetMax);
                }

                // Raised on both branches, so bound charts redraw even for infinite ranges.
                RaisePropertyChanged(() => CurrentMinMax);
            }
        }

        public IMajorTickLabelProvider MajorTickLabelProvider { get; } = new IntegerMajorTickLabelProvider();

        public IUpdateModule Updater { get; }

        /// <summary>
        /// Shows every antibody again, then tells dependents through the update module.
        /// </summary>
        public void ResetAxis()
        {
            CurrentMinMax = new MinMaxRange(0, _axis.AntibodyCount);
            InvalidateDynamic();
            Updater.Trigger(UpdateTriggers.HeatMapChartAxisChanged);
        }

        private void ResetAxisOnNameChange()
        {
            InvalidateDynamic();
            Updater.Trigger(UpdateTriggers.HeatMapChartAxisChanged);
        }
        public void InvalidateDynamic()
        {
            RaisePropertyChanged(() => CurrentMinMax);
            RaisePropertyChanged(() => ManualMinMax);
        }
    }
}
