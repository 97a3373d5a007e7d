/*
 * Models a wait step of WaitTime, 30 by default, with a flow rate of 10 and flow-rate editing
 * turned off at construction. It creates no position rows, and refreshing them does nothing.
 * Wait-time limits come from the wait configuration's time range. Flow-rate limits come from the
 * flow command configuration's current range.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    [DataContract(Name = "WaitCommand")]
    public sealed class WaitCommand : BaseCommand
    {
        /// <summary>
        /// Keeps the initial flow rate of 10 apart from FlowRate, which can be changed later; being
        /// internal, it is visible only within this assembly.
        /// </summary>
        internal int _defaultFlowRate;
        public WaitCommand(string name, int nameIdentifier) :
            base(CommandType.Wait, name, nameIdentifier)
        {
            WaitTime = 30;
            FlowCellSelection = FlowCellSelectionType.Both;
            FlowRate = 10;
            _defaultFlowRate = 10;
            IsFlowRateEnabled = false;
        }

        public override bool IsWaitTimeVariable { get; set; }

        /// <summary>
        /// The list is always empty, which matches the empty RefreshPositionsRows below.
        /// </summary>
        public override List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
        {
            return new List<ICommandPositionRow>();
        }

        public override void RefreshPositionsRows(List<ICommandPositionRow> positionRows,
            List<ChannelSelection> channelSelections)
        {
        }

        public override ValidationDouble WaitTimeValidationLimits()
        {
            var min = this.InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.WaitCommandConfiguration.TimeRange.MinReal;
            var max = this.InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.WaitCommandConfiguration.TimeRange.MaxReal;
   
            return new ValidationDouble(min, max);
        }

        /// <summary>
        /// Flow limits reuse the flow command's configured range rather than a wait-specific one.
        /// </summary>
        public override ValidationDouble FlowRateValidationLimits()
        {
            var min = this.InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.FlowCommandConfiguration.FlowRange.CurrentMinConfigurationValue;
            var max = this.InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.FlowCommandConfiguration.FlowRange.CurrentMaxConfigurationValue;
            return new ValidationDouble(min, max);
        }

        /// <summary>
        /// The injection volume bounds are fixed at 0 and 10000, not read from configuration.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return 0;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return 10000;
        }

        public bool IsFlowRateEnabled { get; set; }

        /// <summary>
        /// Passing this selects the calculator overload for wait commands, and S1Volume does the
        /// same.
        /// </summary>
        protected override double GetRowVolume(IInjectVolumeCalculator volumeCalculator, CommandVolumeCalculationParameters parameters)
        {
            return volumeCalculator.GetVolume(this, parameters);
        }

        public override double S1Volume(CommandVolumeCalculationParameters parameters, IInjectVolumeCalculator volumeCalculator)
        {
            return volumeCalculator.GetS1Volume(this, parameters);
        }
    }
}
