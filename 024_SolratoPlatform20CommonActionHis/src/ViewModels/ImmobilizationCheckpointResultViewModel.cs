/*
 * Presents the per-flow-cell results of an immobilization checkpoint and lets the low and high
 * limit of each flow cell be edited as text. ImmobilizationCheckpointResultViewModel groups the
 * checkpoint's spots by flow channel, and each channel view model creates one flow-cell view model
 * per spot, passing itself as their callback. A flow-cell view model validates each limit against
 * the other and writes the parsed number straight back to its spot. It then reports the raw text
 * through its callback, and the channel adds its channel number before passing the report on. The
 * dialog view model wraps a result view model, and a static map turns checkpoint results into
 * display text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
    public sealed class ImmobilizationCheckpointFlowCellViewModel : ValidationBase
    {
        /// <summary>
        /// Limits must lie between 0 and 999999, and input is capped at six characters, the number
        /// of digits in the maximum.
        /// </summary>
        private const int LimitMinValue = 0;
        private const int LimitMaxLength = 6;
        private const int LimitMaxValue = 999999;

        private readonly ImmobilizationCheckpointSpot _spot;
        private readonly IImmobilizationCheckpointFlowCellViewModelCallback _callback;

        private string _lowLimit;
        private string _highLimit;

        public int MaxLength => LimitMaxLength;

        public short FlowCell => _spot.FlowCell;

        /// <summary>
        /// Only a flow cell whose channel and cell are both used takes part in limits, errors and
        /// the actual value.
        /// </summary>
        public bool IsUsed => _spot.IsFlowChannelUsed && _spot.IsFlowCellUsed;

        public bool IsBlocking => _spot.IsBlocking;

        /// <summary>
        /// True when the cell is used, has no counted error and its spot holds at least one limit;
        /// Actual shows nothing otherwise.
        /// </summary>
        public bool HasValidLimit => IsUsed && !HasErrors && (_spot.LowLimit.HasValue || _spot.HighLimit.HasValue);

        public string Actual
        {
            get
            {
                if (!HasValidLimit)
                    return string.Empty;

                // The level is formatted with one decimal, and a missing level shows "N/A".
                return _spot.ImmobilizationLevel.HasValue
                    ? Formatter.WithOneDecimal(_spot.ImmobilizationLevel.Value)
                    : "N/A";
            }
        }

        /// <summary>
        /// Errors recorded in the base count only while the cell is used and editable, so an unused
        /// or read-only cell reports no errors.
        /// </summary>
        public override bool HasErrors => IsUsed && !IsReadOnly && base.HasErrors;

        public string LowLimit
        {
            get => _lowLimit;
            set
            {
                // An unchanged value returns early, which skips validation, notifications and the
                // callback.
                if (string.Equals(value, _lowLimit, StringComparison.Ordinal))
                    return;

                _lowLimit = value;
                // The high limit's allowed range depends on the low limit, so its old error is
                // cleared and its binding refreshed; it is not revalidated here.
                RemoveError(() => HighLimit);
                RaisePropertyChanged(() => HighLimit);
                HandleLowLimitValidation();
                RaisePropertyChanged(() => LowLimit);
                // The callback receives the raw text after the spot has been updated.
                _callback.LowLimitChanged(FlowCell, value);
            }
        }

        private void HandleLowLimitValidation()
        {
            // The upper bound is the spot's current high limit, or 999999 when none is set; for
            // example, with a high limit of 50, "60" is checked against 0 to 50.
            var upperRange = _spot.HighLimit ?? LimitMaxValue;

            // Empty or whitespace text is accepted as a valid, absent limit.
            var result = string.IsNullOrWhiteSpace(_lowLimit)
                ? new DoubleValidationResult(true, LimitMinValue, upperRange)
                : new ValidationDouble(LimitMinValue, upperRange).Validate(_lowLimit);

            HandleDoubleValidation(() => LowLimit, result);

            // The parsed value is stored even when validation reported an error; text that does
            // not parse in the current culture, including empty text, clears the spot's limit.
            _spot.LowLimit = double.TryParse(_lowLimit, NumberStyles.Any, CultureInfo.CurrentCulture, out var parsed)
                ? parsed
                : null;

            // HasErrors depends on the recorded errors, so views bound to it are told to recheck.
            RaisePropertyChanged(() => HasErrors);
        }

        public string HighLimit
        {
            get => _highLimit;
            set
            {
                if (string.Equals(value, _highLimit, StringComparison.Ordinal))
                    return;

                _highLimit = value;
                // Mirrors LowLimit: the low limit's range depends on this value, so its error is
                // cleared and its binding refreshed.
                RemoveError(() => LowLimit);
                RaisePropertyChanged(() => LowLimit);
                HandleHighLimitValidation();
                RaisePropertyChanged(() => HighLimit);
                _callback.HighLimitChanged(FlowCell, value);
            }
        }

        private void HandleHighLimitValidation()
        {
            // The lower bound is the spot's current low limit, or 0 when none is set; for example,
            // a low limit of 10 makes "5" get checked against 10 to 999999.
            var lowerRange = _spot.LowLimit ?? LimitMinValue;

            var result = string.IsNullOrWhiteSpace(_highLimit)
                ? new DoubleValidationResult(true, lowerRange, LimitMaxValue)
                : new ValidationDouble(lowerRange, LimitMaxValue).Validate(_highLimit);

            HandleDoubleValidation(() => HighLimit, result);

            _spot.HighLimit = double.TryParse(_highLimit, NumberStyles.Any, CultureInfo.CurrentCulture, out var parsed)
                ? parsed
                : null;

            RaisePropertyChanged(() => HasErrors);
        }

        public bool IsFlowCellUsed
        {
            get => _spot.IsFlowCellUsed;
            set
            {
                if (value == _spot.IsFlowCellUsed)
                    return;

                _spot.IsFlowCellUsed = value;
                RaisePropertyChanged(() => IsFlowCellUsed);
                // IsUsed derives from this flag, so its change is raised too.
                RaisePropertyChanged(() => IsUsed);
            }
        }

        public bool IsReadOnly { get; private set; }

        public ImmobilizationCheckpointFlowCellViewModel(
            ImmobilizationCheckpointSpot spot,
            short flowChannel,
            IImmobilizationCheckpointFlowCellViewModelCallback callback)
        {
            _spot = spot;
            _callback = callback;

            // Automation ids embed the cell and channel numbers; for example, flow cell 2 in
            // channel 1 gives LowLimitForFlowCell2InChannel1.
            LowLimitAutomationId = $"LowLimitForFlowCell{FlowCell}InChannel{flowChannel}";
            HighLimitAutomationId = $"HighLimitForFlowCell{FlowCell}InChannel{flowChannel}";
            ActualAutomationId = $"ActualForFlowCell{FlowCell}InChannel{flowChannel}";

            // Loads the limit text from the spot's stored values.
            UpdateUserControls();
        }

        public void UpdateUserControls()
        {
            // Writes the backing fields directly, so no validation, change notification or
            // callback happens; a null limit becomes empty text.
            _lowLimit = FormatWithNoRounding(_spot.LowLimit);
            _highLimit = FormatWithNoRounding(_spot.HighLimit);
        }

        public void SetIsReadOnly(bool value, LastChangedLimit lastChangedLimit)
        {
            // An unchanged value returns early, so validation only reruns when the mode actually
            // flips.
            if (IsReadOnly == value)
                return;

            IsReadOnly = value;
            RaisePropertyChanged(() => IsReadOnly);

            // Because HasErrors depends on IsReadOnly, the limit edited last is revalidated so
            // that its errors and HasErrors are raised again; any other LastChangedLimit value
            // skips this.
            switch (lastChangedLimit)
            {
                case LastChangedLimit.Low:
                    HandleLowLimitValidation();
                    break;
                case LastChangedLimit.High:
                    HandleHighLimitValidation();
                    break;
            }
        }

        public string LowLimitAutomationId { get; }
        public string HighLimitAutomationId { get; }
        public string ActualAutomationId { get; }

        private static string FormatWithNoRounding(double? nullableValue)
            => nullableValue == null ? string.Empty : Formatter.WithNoRounding(nullableValue.Value);
    }

    /// <summary>
    /// No-op callback for channel view models built without one, so limit edits are not reported
    /// further.
    /// </summary>
    public sealed class EmptyImmobilizationCheckpointFlowChannelViewModelCallback : IImmobilizationCheckpointFlowChannelViewModelCallback
    {
        void IImmobilizationCheckpointFlowChannelViewModelCallback.LowLimitChanged(short channel, short flowCell, string lowLimit)
        {
        }

        void IImmobilizationCheckpointFlowChannelViewModelCallback.HighLimitChanged(short channel, short flowCell, string highLimit)
        {
        }
    }

    public sealed class ImmobilizationCheckpointFlowChannelViewModel : PropertyChangedNotifier, IImmobilizationCheckpointFlowCellViewModelCallback
    {
        private readonly IImmobilizationCheckpointFlowChannelViewModelCallback _callback;

        public ImmobilizationCheckpointFlowChannelViewModel(
            IImmobilizationCheckpointFlowChannelViewModelCallback callback,
            IReadOnlyCollection<ImmobilizationCheckpointSpot> spots)
        {
            _callback = callback;
            // Takes the channel from the first spot, so the collection must be non-empty and its
            // spots are expected to share one channel.
            FlowChannel = spots.First().FlowChannel;
            Id = Formatter.FormatInteger(FlowChannel);
            // Each flow cell gets this channel view model as its callback, which is how cell edits
            // reach the outer callback.
            FlowCellList = spots
                .Select(m => new ImmobilizationCheckpointFlowCellViewModel(m, FlowChannel, this))
                .ToList();
        }

        public ImmobilizationCheckpointFlowChannelViewModel(IReadOnlyCollection<ImmobilizationCheckpointSpot> spots)
            : this(new EmptyImmobilizationCheckpointFlowChannelViewModelCallback(), spots)
        {
        }

        /// <summary>
        /// Adds this channel's number to the flow cell's report before forwarding it.
        /// </summary>
        void IImmobilizationCheckpointFlowCellViewModelCallback.LowLimitChanged(short flowCell, string lowLimit)
            => _callback.LowLimitChanged(FlowChannel, flowCell, lowLimit);

        void IImmobilizationCheckpointFlowCellViewModelCallback.HighLimitChanged(short flowCell, string highLimit)
            => _callback.HighLimitChanged(FlowChannel, flowCell, highLimit);

        public short FlowChannel { get; }
        public string Id { get; }
        public IReadOnlyList<ImmobilizationCheckpointFlowCellViewModel> FlowCellList { get; }
    }

    internal class ImmobilizationCheckpointResultDialogViewModel : DialogViewModelBase
    {
        public ImmobilizationCheckpointResultViewModel ImmobilizationCheckpointResult { get; }

        public ImmobilizationCheckpointResultDialogViewModel(ImmobilizationCheckpointResultViewModel immobilizationCheckpointResult) :
            base("Immobilization checkpoint")
        {
            ImmobilizationCheckpointResult = immobilizationCheckpointResult;
        }
    }

    public static class ImmobilizationCheckpointResultDisplayNames
    {
        private static readonly IReadOnlyDictionary<ImmobilizationCheckpointResult, string> Map =
            new Dictionary<ImmobilizationCheckpointResult, string>
            {
                { ImmobilizationCheckpointResult.Passed, "Immobilization passed." },
                { ImmobilizationCheckpointResult.Stopped, "Immobilization failed. Activity queue stopped by user." },
                { ImmobilizationCheckpointResult.Resumed, "Immobilization failed. Activity queue resumed by user." }
            };

        public static string GetDisplayName(ImmobilizationCheckpointResult result)
        {
            // Any result not in the map yields an empty string.
            return Map.TryGetValue(result, out var name)
                ? name
                : string.Empty;
        }
    }

    public class ImmobilizationCheckpointResultViewModel : ValidatingViewModel
    {
        public int NumberOfChannels => FlowChannelCollection.Count();
        public IEnumerable<ImmobilizationCheckpointFlowChannelViewModel> FlowChannelCollection { get; }
        /// <summary>
        /// Needs at least one channel, since First throws on an empty collection.
        /// </summary>
        public IReadOnlyList<ImmobilizationCheckpointFlowCellViewModel> FirstChannelFlowCellList => FlowChannelCollection.First().FlowCellList;

        public ImmobilizationCheckpointResultViewModel(ImmobilizationCheckpoint immobilizationCheckpoint)
        {
            // Builds one channel view model per distinct FlowChannel with the no-op callback;
            // ToList runs the grouping once so Count and First reuse the result.
            FlowChannelCollection = immobilizationCheckpoint.Spots
                .GroupBy(m => m.FlowChannel)
                .Select(r =>
                new ImmobilizationCheckpointFlowChannelViewModel(r.ToList()))
                .ToList();
        }

        /// <summary>
        /// Refreshes every cell's limit text from its spot without validating it.
        /// </summary>
        public void UpdateUserControls()
        {
            foreach (var viewModel in FlowChannelCollection)
            {
                foreach (var flowCell in viewModel.FlowCellList)
                {
                    flowCell.UpdateUserControls();
                }
            }
        }
    }
}
