/*
 * Defines the inject-and-elute command, which extends the base positioning with its own
 * deposition, elution, wash and return rows. Each of these solutions has a flag marking it as
 * variable. When a solution is variable, its rows are built with an empty solution name, and
 * refreshing a cycle leaves that cycle's name alone. BuildPositionRowList has to run before
 * CreatePositioningRow, because each row's type decides which positioning group and which
 * refreshed solution name belong to it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Resources.Attributes;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    /// <summary>
    /// The data contract name is given explicitly, so the serialized name is set by the attribute
    /// and not by the class name.
    /// </summary>
    [DataContract(Name = "InjectAndEluteCommand")]
    public sealed class InjectAndEluteCommand : BaseCommand
    {
        /// <summary>
        /// Starting values given to a new command; each is paired with a variable flag that the
        /// constructor sets to false.
        /// </summary>
        private const int DefaultContactTime = 60;
        private const int DefaultFlowRate = 10;
		private const int DefaultDepositionVolume = 10;
		private const int DefaultIncubationTime = 30;
		private const int DefaultRepetitions = 3;
        /// <summary>
        /// Every variable flag starts false, so a new command holds fixed values until a flag is
        /// switched on.
        /// </summary>
        public InjectAndEluteCommand(string name, int nameIdentifier)
            : base(CommandType.InjectAndElute, name, nameIdentifier)
        {
            IsSolutionVariable = false;
            IsContactTimeVariable = false;
            ContactTime = DefaultContactTime;
            IsFlowRateVariable = false;
            FlowRate = DefaultFlowRate;
            FlowPathValue = new FlowPathValue(1, 2, 3, 4, 5, 6);
            IsElutionSolutionVariable = false;
            IsDepositionSolutionVariable = false;
            IsWashSolutionIaeVariable = false;
            DepositionVolume = DefaultDepositionVolume;
            IsDepositionVolumeVariable = false;
            IncubationTime = DefaultIncubationTime;
            IsIncubationTimeVariable = false;
            Repetitions = DefaultRepetitions;
            IsRepetitionsVariable = false;
		}

		public bool IsRepetitionsVariable { get; set; }
		public int Repetitions { get; set; }
		public bool IsIncubationTimeVariable { get; set; }
		public int IncubationTime { get; set; }
		public bool IsDepositionVolumeVariable { get; set; }
        public int DepositionVolume { get; set; }

        /// <summary>
        /// These overrides turn the base members into plain auto-properties that this command
        /// stores itself.
        /// </summary>
        public override int FlowRate { get; set; }
        public override bool IsFlowRateVariable { get; set; }
        public override string SolutionName { get; set; }
        public override bool IsSolutionVariable { get; set; }


        /// <summary>
        /// Each solution name works together with its Is...Variable flag; the name is used in rows
        /// and refreshes only while the flag is false.
        /// </summary>
        public string ElutionSolution { get; set; }
        public bool IsElutionSolutionVariable { get; set; }
        public string DepositionSolution { get; set; }
        public bool IsDepositionSolutionVariable { get; set; }
        public string WashSolutionIae { get; set; }
        public bool IsWashSolutionIaeVariable { get; set; }
        public override int ContactTime { get; set; }
        public override bool IsContactTimeVariable { get; set; }

        public override bool CanHaveCustomVariables()
        {
            return true;
        }

        /// <summary>
        /// One group per extra row type; CreatePositioningRow picks among them by the type of the
        /// row being built.
        /// </summary>
        [CompareIgnoreMergeAssayStep]
        public PositioningGroup DepositionSolutionGroup { get; set; }
        [CompareIgnoreMergeAssayStep]
        public PositioningGroup ElutionSolutionGroup { get; set; }
        [CompareIgnoreMergeAssayStep]
        public PositioningGroup WashSolutionGroup { get; set; }
        [CompareIgnoreMergeAssayStep]
        public PositioningGroup ReturnPositionGroup { get; set; }

        /// <summary>
        /// Builds a positioning row from one command row. The volume comes from the injected
        /// calculator, the group is chosen by row type, and there is one vial for each channel.
        /// </summary>
        public override PositioningRow CreatePositioningRow(Method method, CommandVolumeCalculationParameters parameters, IInjectVolumeCalculator volumeCalculator)
        {
            var commandPositionRow = parameters.PositionRow;
            var positioningRow = new PositioningRow(commandPositionRow.PositionLocked, volumeCalculator.GetVolume(this, parameters),
              commandPositionRow.PositionRowType, commandPositionRow.Channels.Count);

            // Row types not listed here, such as the injection row, fall through to the command's
            // general PositioningGroup.
            switch (parameters.PositionRow.PositionRowType)
            {
                case PositionRowType.MixSolution:
                    positioningRow.Group = MixSolutionGroup;
                    break;
                case PositionRowType.MixPosition:
                    positioningRow.Group = MixWellGroup;
                    break;
                case PositionRowType.Predip:
                    positioningRow.Group = PredipGroup;
                    break;
                case PositionRowType.PredipMixSolution:
                    positioningRow.Group = PredipMixSolutionGroup;
                    break;
                case PositionRowType.Deposition:
                    positioningRow.Group = DepositionSolutionGroup;
                    break;
                case PositionRowType.Elution:
                    positioningRow.Group = ElutionSolutionGroup;
                    break;
                case PositionRowType.Wash:
                    positioningRow.Group = WashSolutionGroup;
                    break;
                case PositionRowType.ReturnPosition:
                    positioningRow.Group = ReturnPositionGroup;
                    break;
                default:
                    positioningRow.Group = PositioningGroup;
                    break;
            }

            // The row was created with the channel count, and this loop writes the vial for
            // channel i at index i.
            for (var i = 0; i < commandPositionRow.Channels.Count; i++)
            {
                positioningRow.Vials[i] = CreatePositioningVial(method, commandPositionRow.Channels[i],
                  commandPositionRow.PositionRowType);
            }

            return positioningRow;
        }

        /// <summary>
        /// Adds the rows this command needs on top of the ones the base class builds. The order of
        /// the result is: base rows, then deposition, elution, wash and return.
        /// </summary>
        public override List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
        {
            // The base rows have to be in the list first, because the return row below copies the
            // channels of the injection row found there.
            var positionRowList = base.BuildPositionRowList(channelSelections);

            //Build deposition position row.
            AddPositionsRow(positionRowList, channelSelections,
              PositionRowType.Deposition,
              IsDepositionSolutionVariable ? string.Empty : DepositionSolution, 1);

            //Build elution position row.
            AddPositionsRow(positionRowList, channelSelections,
              PositionRowType.Elution,
              IsElutionSolutionVariable ? string.Empty : ElutionSolution, 1);

            //Build wash position row.
            AddPositionsRow(positionRowList, channelSelections,
              PositionRowType.Wash,
              IsWashSolutionIaeVariable ? string.Empty : WashSolutionIae, 1);

            //Build return position row.
            AddMappedPositionRow(positionRowList, PositionRowType.ReturnPosition,
              positionRowList.First(r => r.PositionRowType == PositionRowType.Injection).Channels, 1);


            return positionRowList;
        }


        /// <summary>
        /// Adds a row whose channels follow the given channels, showing their solutions unchanged.
        /// </summary>
        private static void AddMappedPositionRow(List<ICommandPositionRow> positionRows, PositionRowType positionRowType, IEnumerable<ICommandChannelCycleData> channels, int injectNumber)
        {
            // The row is added to the list before it is filled; it is the same object, so the
            // channels added afterwards show up in the list.
            var commandPositionRow = new CommandPositionRow { InjectNumber = injectNumber, PositionRowType = positionRowType };
            positionRows.Add(commandPositionRow);
            foreach (var channel in channels)
            {
                commandPositionRow.Channels.Add(new CommandChannelCycleDataMapped(channel, string.Empty));
            }
        }

        /// <summary>
        /// Sets the solution name on one cycle from the fixed solution that matches the row type. A
        /// variable solution leaves the name the user entered.
        /// </summary>
        public override void RefreshCycleInstance(CommandChannelCycleData commandChannelCycleData, PositionRowType positionRowType)
        {
            // A null cycle is rejected before anything is changed.
            if (commandChannelCycleData == null)
            {
                throw new System.ArgumentNullException(nameof(commandChannelCycleData));
            }

            // Custom variables are refreshed first, so they are updated even in the cases that
            // return early below.
            RefreshCustomVariables(commandChannelCycleData);

            // Nothing follows the switch, so the early return and break have the same effect: the
            // method ends.
            switch (positionRowType)
            {
                case PositionRowType.MixSolution:
                    {
                        if (IsMixSolutionVariable) return;
                        commandChannelCycleData.SolutionName = MixSolution;
                        break;
                    }
                case PositionRowType.Deposition:
                    {
                        if (IsDepositionSolutionVariable) return;
                        commandChannelCycleData.SolutionName = DepositionSolution;
                        break;
                    }
                case PositionRowType.Elution:
                    {
                        if (IsElutionSolutionVariable) return;
                        commandChannelCycleData.SolutionName = ElutionSolution;
                        break;
                    }
                case PositionRowType.Wash:
                    {
                        if (IsWashSolutionIaeVariable) return;
                        commandChannelCycleData.SolutionName = WashSolutionIae;
                        break;
                    }
                // Mix and return positions carry no solution of their own, so the cycle's name
                // is left as it is.
                case PositionRowType.MixPosition:
                case PositionRowType.ReturnPosition:
                    {
                        break;
                    }
                // Injection and any other rows use the main SolutionName and its variable flag.
                default:
                    {
                        if (IsSolutionVariable) return;
                        commandChannelCycleData.SolutionName = SolutionName;
                        break;
                    }
            }
        }
    }
}
