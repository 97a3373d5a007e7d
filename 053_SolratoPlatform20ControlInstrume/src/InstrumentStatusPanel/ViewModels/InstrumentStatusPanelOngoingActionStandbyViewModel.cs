/*
 * Backs the standby part of the status panel: daily and remaining consumption of buffer, water and
 * reagent, the remaining standby time split into days, hours and minutes, and commands to restart
 * or stop standby. Every value is computed from the control software each time it is read, and
 * nothing is cached. Changes to the remaining time raise all time and total-consumption
 * properties, and standby state changes raise the running flag and status text. The time fields
 * round to the nearest unit and carry overflow upward. For example, 2 h 59 min 40 s shows as 3
 * hours and 0 minutes.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels
{
    public class InstrumentStatusPanelOngoingActionStandbyViewModel : ValidatingViewModel
    {
        private IControlSoftware _controlSoftware;
        private IDialogService _dialogService;
        private bool _isDisposed;

        /// <summary>
        /// This is read again through the instrument on every access, so the per-day and total
        /// values always reflect the current estimates.
        /// </summary>
        private Estimates StandbyConsumptionEstimates
        {
            get
            {
                return _controlSoftware.Instrument.RuntimeAndConsumption.StandbyEstimates;
            }
        }

        public InstrumentStatusPanelOngoingActionStandbyViewModel(IControlSoftware controlSoftware, IDialogService dialogService)
        {
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;

            AddControlSoftwareEventListners();

            RestartStandbyCommand = new DelegateCommand(RestartStandby, CanRestartStandby);
            StopStandbyCommand = new DelegateCommand(StopStandby, CanStopStandby);

            RaisePropertyChanged(() => StandbyRunning);
            RaisePropertyChanged(() => StandbyStatusText);
        }

        public DelegateCommand RestartStandbyCommand { get; set; }

        public DelegateCommand StopStandbyCommand { get; set; }

        public int BufferConsumptionPerDayInMl
        {
            get
            {
                // Integer division truncates the per-day volume, which is kept in thousandths of a
                // millilitre. For example, 2500 gives 2 ml.
                return StandbyConsumptionEstimates.BufferVolume / 1000;
            }
        }

        public int WaterConsumptionPerDayInMl
        {
            get
            {
                return StandbyConsumptionEstimates.WaterVolume / 1000;
            }
        }

        public int ReagentConsumptionPerDayInMl
        {
            get
            {
                return StandbyConsumptionEstimates.ReagentVolume / 1000;
            }
        }

        public bool HasReagentPosition
        {
            get
            {
                return StandbyConsumptionEstimates.HasReagentPosition;
            }
        }

        public int EstimatedTotalBufferConsumptionInMl
        {
            get
            {
                return CalculateRemainingUsage(StandbyConsumptionEstimates.BufferVolume);
            }
        }

        public int EstimatedTotalWaterConsumptionInMl
        {
            get
            {
                return CalculateRemainingUsage(StandbyConsumptionEstimates.WaterVolume);
            }
        }

        public int EstimatedTotalReagentConsumptionInMl
        {
            get
            {
                return CalculateRemainingUsage(StandbyConsumptionEstimates.ReagentVolume);
            }
        }

        private int RemainingTimeDaysInInt
        {
            get
            {
                // Rounded hours can reach 24, for example 1 day 23 h 45 min. In that case the day
                // count goes up by one and RemainingTimeHours shows "0", so 1 d 23 h 45 min reads
                // as 2 days and 0 hours.
                if (RemainingTimeHoursInInt >= 24)
                {
                    return _controlSoftware.ActivityRemainingTime.Days + 1;
                }

                return _controlSoftware.ActivityRemainingTime.Days;
            }
        }

        public string RemainingTimeDays
        {
            get
            {
                return RemainingTimeDaysInInt.ToString(CultureInfo.CurrentCulture);
            }
        }

        public bool RemainingTimeContainsDays
        {
            get
            {
                // 86370 seconds is 24 hours less 30 seconds, which is the lowest value whose hours
                // round to 24. From there on the time is shown with days and without minutes.
                return _controlSoftware.ActivityRemainingTime.TotalSeconds >= 86370.00;
            }
        }

        private int RemainingTimeHoursInInt
        {
            get
            {
                // With days shown, hours are rounded to the nearest hour from the minutes. 29 min
                // 30 s or more counts as half an hour, because those minutes would themselves
                // round to 30.
                if (!RemainingTimeContainsMinutes)
                {
                    if (_controlSoftware.ActivityRemainingTime.Minutes >= 30
                        || (_controlSoftware.ActivityRemainingTime.Minutes == 29
                        && _controlSoftware.ActivityRemainingTime.Seconds >= 30))
                    {
                        return _controlSoftware.ActivityRemainingTime.Hours + 1;
                    }
                }
                
                // With minutes shown, the hour goes up only when the minutes round to 60, that is
                // 59 min 30 s or more. RemainingTimeMinutes then shows "0".
                if (RemainingTimeContainsMinutes)
                {
                    if (_controlSoftware.ActivityRemainingTime.Minutes == 59)
                    {
                        if (_controlSoftware.ActivityRemainingTime.Seconds >= 30)
                        {
                            return _controlSoftware.ActivityRemainingTime.Hours + 1;
                        }
                    }
                }

                return _controlSoftware.ActivityRemainingTime.Hours;
            }
        }

        public string RemainingTimeHours
        {
            get
            {
                if(RemainingTimeHoursInInt < 24)
                {
                    return RemainingTimeHoursInInt.ToString(CultureInfo.CurrentCulture);
                }

                return "0";
            }
        }

        public bool RemainingTimeContainsHours
        {
            get
            {
                // 3570 seconds is 59 min 30 s, the lowest value whose minutes round to a full
                // hour.
                return _controlSoftware.ActivityRemainingTime.TotalSeconds >= 3570.00;
            }
        }

        private int RemainingTimeMinutesInInt
        {
            get
            {
                // Minutes are rounded to the nearest minute from the seconds. For example, 12 min
                // 30 s gives 13.
                if (_controlSoftware.ActivityRemainingTime.Seconds >= 30)
                {
                    return _controlSoftware.ActivityRemainingTime.Minutes + 1;
                }

                return _controlSoftware.ActivityRemainingTime.Minutes;
            }
        }

        public string RemainingTimeMinutes
        {
            get
            {
                // Under one full minute, the text is "< 1" instead of a rounded number. Rounding
                // would give "1" from 30 seconds and "0" below that.
                if (_controlSoftware.ActivityRemainingTime.TotalMinutes < 1)
                {
                    return "< 1";
                }

                if (RemainingTimeMinutesInInt < 60)
                {
                    return RemainingTimeMinutesInInt.ToString(CultureInfo.CurrentCulture);
                }

                // The minutes rounded to 60, and that hour is counted in RemainingTimeHoursInInt.
                return "0";
            }
        }

        public bool RemainingTimeContainsMinutes
        {
            get
            {
                // Minutes are shown exactly when days are not, so the display is either days and
                // hours or hours and minutes.
                return !RemainingTimeContainsDays;
            }
        }

        private void RestartStandby()
        {
            // An error dialog is shown only when the returned Result is Error. Any other outcome
            // returns without a message.
            if (_controlSoftware.StartStandby("0").Result == InstrumentActivityRequestResult.ResultType.Error)
            {
                _dialogService.ShowMessageBoxError("Failed to restart standby mode.");
            }
        }

        /// <summary>
        /// This always returns true, so the restart command is always enabled. The same holds for
        /// CanStopStandby.
        /// </summary>
        private bool CanRestartStandby()
        {
            return true;
        }

        private void StopStandby()
        {
            if (_controlSoftware.StopStandby().Result == InstrumentActivityRequestResult.ResultType.Error)
            {
                _dialogService.ShowMessageBoxError("Failed to stop standby mode.");
            }
        }

        private bool CanStopStandby()
        {
            return true;
        }

        /// <summary>
        /// Both the remaining-time and standby-state events are needed. Each raises a different set
        /// of properties, and nothing else refreshes them.
        /// </summary>
        private void AddControlSoftwareEventListners()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.ActivityRemainingTimeChanged += ControlSoftwareActivityRemainingTimeChanged;
                _controlSoftware.Instrument.StandbyStateChanged += InstrumentStandbyStateChanged;
            }
        }

        /// <summary>
        /// The estimate is recomputed from ActivityRemainingTime on every read, so it shrinks as
        /// standby goes on.
        /// </summary>
        private int CalculateRemainingUsage(int usagePerDay)
        {
            // The per-day usage is given in thousandths of a millilitre, and the result is in ml.
            // Rounds up over fractional days. For example, 1.5 days at 3 ml/day is 4.5, which
            // gives 5 ml.
            return (int)Math.Ceiling(_controlSoftware.ActivityRemainingTime.TotalDays * usagePerDay / 1000.0);
        }

        private void RemoveControlSoftwareEventListners()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.ActivityRemainingTimeChanged -= ControlSoftwareActivityRemainingTimeChanged;
                _controlSoftware.Instrument.StandbyStateChanged -= InstrumentStandbyStateChanged;
            }
        }

        public bool StandbyRunning
        {
            get
            {
                return _controlSoftware.StandbyState == Interfaces.Defines.StandbyState.Running;
            }
        }

        public string StandbyStatusText
        {
            get
            {
                // Only the Running, Starting and Ending states have a text. Any other state gives
                // an empty string.
                switch (_controlSoftware.StandbyState)
                {
                    case Interfaces.Defines.StandbyState.Running:
                    {
                        return "Running standby flow";    
                    }
                    case Interfaces.Defines.StandbyState.Starting:
                    {
                        return "Starting standby flow...";
                    }
                    case Interfaces.Defines.StandbyState.Ending:
                    {
                        return "Stopping standby flow...";
                    }
                    default:
                    {
                        return string.Empty;
                    }
                }
            }
        }

        private void HandleStandbyStateChanged()
        {
            RaisePropertyChanged(() => StandbyRunning);
            RaisePropertyChanged(() => StandbyStatusText);
        }

        /// <summary>
        /// All of these properties are derived from ActivityRemainingTime, so each one is raised.
        /// The per-day consumption values do not depend on the remaining time and are not raised
        /// here.
        /// </summary>
        private void ControlSoftwareActivityRemainingTimeChanged(object sender, EventArgs args)
        {
            RaisePropertyChanged(() => RemainingTimeDays);
            RaisePropertyChanged(() => RemainingTimeContainsDays);
            RaisePropertyChanged(() => RemainingTimeHours);
            RaisePropertyChanged(() => RemainingTimeContainsHours);
            RaisePropertyChanged(() => RemainingTimeMinutes);
            RaisePropertyChanged(() => RemainingTimeContainsMinutes);
            RaisePropertyChanged(() => EstimatedTotalBufferConsumptionInMl);
            RaisePropertyChanged(() => EstimatedTotalWaterConsumptionInMl);
            RaisePropertyChanged(() => EstimatedTotalReagentConsumptionInMl);
        }

        private void InstrumentStandbyStateChanged(object sender, StandbyStateChangedEventArgs args)
        {
            HandleStandbyStateChanged();
        }

        /// <summary>
        /// The _isDisposed flag detaches the listeners only once. The base Dispose runs on every
        /// call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveControlSoftwareEventListners();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
