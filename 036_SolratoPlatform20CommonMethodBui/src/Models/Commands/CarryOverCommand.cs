/*
 * Defines the carry-over control command. It has a fixed solution name and default timings, builds
 * no position rows, uses fixed volume limits that do not depend on the instrument configuration,
 * and sends volume calculations to the calculator's carry-over handling.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    [DataContract(Name = "CarryOverCommand")]
    public sealed class CarryOverCommand : BaseCommand
    {
        public CarryOverCommand(string name, int nameIdentifier)
            : base(CommandType.CarryOverControl, name, nameIdentifier)
        {
            FlowRate = 30;
            ContactTime = 20;
            DissociationTime = 0;
            SolutionName = "Carry over";
            FlowCellSelection = FlowCellSelectionType.Both;
        }

        /// <summary>
        /// An empty list is returned whatever the channel selection is. This command therefore adds
        /// no position rows or vials.
        /// </summary>
        public override List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
        {
            return new List<ICommandPositionRow>();
        }

        /// <summary>
        /// The limits are hard-coded to 0 and 10000, so no configuration has to be loaded for them.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return 0;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return 10000;
        }

        /// <summary>
        /// Passing this, typed as CarryOverCommand, lets the calculator choose its carry-over
        /// volume handling.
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
