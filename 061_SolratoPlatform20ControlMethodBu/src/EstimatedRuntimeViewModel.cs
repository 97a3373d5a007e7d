/*
 * Holds an estimated run duration and exposes it split into whole hours and rounded minutes for
 * display, raising change notifications for every derived value whenever the TimeSpan changes.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class EstimatedRuntimeViewModel : PropertyChangedNotifier
    {
        public int EstimatedRuntimeMinutes
        {
            get
            {
                // Any duration under one minute shows as 1. Otherwise the minutes component is
                // rounded on its seconds: 1 h 20 min 45 s gives 21, and 1 h 20 min 30 s gives 20,
                // since exactly 30 seconds rounds down.
                if (_estimatedRuntime.TotalMinutes < 1)
                {
                    return 1;
                }

                if (_estimatedRuntime.Seconds > 30)
                {
                    return EstimatedRuntime.Minutes + 1;
                }
                else
                {
                    return EstimatedRuntime.Minutes;
                }
            }
        }

        /// <summary>
        /// Days are folded into hours, so 1 day 3 h gives 27.
        /// </summary>
        public int EstimatedRuntimeHours => EstimatedRuntime.Hours + EstimatedRuntime.Days * 24;

        public bool IsEstimatedRuntimeHoursZero => EstimatedRuntime.Hours + EstimatedRuntime.Days * 24 <= 0;

        private TimeSpan _estimatedRuntime;
        public TimeSpan EstimatedRuntime
        {
            get { return _estimatedRuntime; }
            set
            {
                if (_estimatedRuntime == value)
                {
                    return;
                }

                _estimatedRuntime = value;
                RaisePropertyChanged(() => EstimatedRuntime);
                RaisePropertyChanged(() => EstimatedRuntimeMinutes);
                RaisePropertyChanged(() => EstimatedRuntimeHours);
                RaisePropertyChanged(() => IsEstimatedRuntimeHoursZero);
            }
        }
    }
}
