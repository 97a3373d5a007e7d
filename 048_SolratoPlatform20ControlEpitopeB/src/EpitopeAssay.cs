/*
 * Gives the cycle generators a narrow view of one assay step. It exposes the method's channel
 * selections and running buffer. It can add a cycle through the step model and reach the
 * per-channel data of a command within a cycle instance. Lookups resolve commands by UniqueId
 * across the flattened command tree of the cycle template. EpitopeAssayGuess holds the command ids
 * that GiveBestGuessForCommands assigns to assay roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.EpitopeBinning {
    internal class EpitopeAssay {
        private readonly Method _method;
        private readonly AssayStep _step;
        private readonly IAssayStepModel _model;

        public EpitopeAssay(Method method, AssayStep step, IAssayStepModel model) {
            // All three collaborators are required. A null argument throws at construction instead
            // of later, during generation.
            _method = method ?? throw new ArgumentNullException("method");
            _step = step ?? throw new ArgumentNullException("step");
            _model = model ?? throw new ArgumentNullException("model");
        }

        public PositioningGroup GetPositioningGroupForCommand(Guid guid) => GetCommand(guid).PositioningGroup;

        /// <summary>
        /// Lists the channel numbers flagged as used, in ascending order, as a new list on every
        /// read. PreImmobilizedAssayCycleGenerator relies on this order when grouping channels.
        /// </summary>
        public IEnumerable<int> ActiveChannels => _method.ChannelSelections.Where(c => c.IsChannelUsed).Select(c => c.ChannelNumber).OrderBy(c => c).Select(c => c).ToList();

        public IEnumerable<int> InactiveChannels => _method.ChannelSelections.Where(c => !c.IsChannelUsed).Select(c => c.ChannelNumber).OrderBy(c => c).Select(c => c).ToList();

        public string RunningBuffer => _method.RunningBuffer;

        /// <summary>
        /// Asks the model to add one cycle, passing NumberOfCycles as the position argument. Single
        /// throws unless exactly one template cycle comes back for the returned numbers.
        /// </summary>
        public EpitopeAssayCycle AddCycle() {
            var cycleNumbers = _model.AddCycles(1, _model.NumberOfCycles);
            return new EpitopeAssayCycle(_step.GetTemplateCycles(cycleNumbers).Single());
        }

        /// <summary>
        /// The argument is a zero-based index into CycleInstanceList, not a cycle number.
        /// </summary>
        public EpitopeAssayCycle GetCycle(int cycle) => new EpitopeAssayCycle(_step.CycleRunCollection.CycleInstanceList[cycle]);

        /// <summary>
        /// Throws when no command in the template tree has this id.
        /// </summary>
        public BaseCommand GetCommand(Guid id) => GetAllCommands().First(c => c.UniqueId == id);

        private IEnumerable<BaseCommand> GetAllCommands() =>
            BinningHelpers.Flatten(_step.CycleTemplate.CommandList, c => c.ChildCommands);

        public class EpitopeAssayCycle {
            private readonly CycleInstance cycleInstance;

            public EpitopeAssayCycle(CycleInstance cycleInstance) {
                this.cycleInstance = cycleInstance;
            }

            /// <summary>
            /// Navigates from the command's cycle data at any depth to the requested position row
            /// and channel. Single throws if the command id or row type is missing or duplicated.
            /// First throws if the channel is absent.
            /// </summary>
            public ICommandChannelCycleData GetChannelData(Guid commandId, PositionRowType row, int channel) =>
                cycleInstance
                    .CycleDataRow
                    .CommandCycleDataList
                    .Flatten(c => c.ChildCommandCycleDataList)
                    .Single(c => c.Command.UniqueId == commandId)
                    .PositionRows
                    .Single(r => r.PositionRowType == row)
                    .Channels
                    .First(c => c.ChannelNumber == channel);
        }
    }

    public class EpitopeAssayGuess {
        /// <summary>
        /// Each id may be null when no matching command was found for that role.
        /// </summary>
        public EpitopeAssayGuess(Guid? first, Guid? second, Guid? blocking, Guid? antigen, Guid? regeneration) {
            First = first;
            Second = second;
            Blocking = blocking;
            Antigen = antigen;
            Regeneration = regeneration;
        }

        public Guid? First { get; }

        public Guid? Second { get; }

        public Guid? Blocking { get; }

        public Guid? Antigen { get; }

        public Guid? Regeneration { get; }
    }
}
