/*
 * Wraps another channel cycle data object for single cycle kinetics, reading channel number,
 * custom variables, solution name, dilution and molecular weight live from it. Unlike the suffixed
 * mapped class, concentration is stored here rather than read from the backing object, and the
 * solution name is passed through unchanged. The channel-used flag, command and solution position
 * are held here, and setters of the read-through values discard what they are given.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.Positions;
    using Solrato.Platform20.Common.Resources.Attributes;

    [DataContract(Name = "CommandChannelCycleDataMappedSingleCycleKinetics")]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        private bool _disposed;

        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Leaves the backing object null, so the read-through getters throw until it is set.
        /// </summary>
        public CommandChannelCycleDataMappedSingleCycleKinetics()
        {
        }

        /// <summary>
        /// Copies IsChannelUsed and Command once; Concentration starts null and is not taken from
        /// the backing object.
        /// </summary>
        public CommandChannelCycleDataMappedSingleCycleKinetics(ICommandChannelCycleData commandCycleData)
        {
            IsChannelUsed = commandCycleData.IsChannelUsed;
            CommandChannelCycleDataBackingObject = commandCycleData;
            Command = commandCycleData.Command;
        }

        public bool IsChannelUsed { get; set; }

        public List<CustomVariable> CustomVariableValues
        {
            get { return CommandChannelCycleDataBackingObject.CustomVariableValues; }
        }

        public int ChannelNumber
        {
            get { return CommandChannelCycleDataBackingObject.ChannelNumber; }
            set { CommandChannelCycleDataBackingObject.ChannelNumber = value; }
        }

        public BaseCommand Command { get; set; }

        [CompareOptional]
        public InjectPosition SolutionPosition { get; set; }
        
        /// <summary>
        /// Each wrapper keeps its own concentration, so several wrappers over one backing channel
        /// can carry different values.
        /// </summary>
        public virtual double? Concentration { get; set; }

        public virtual string SolutionName
        {
            get { return CommandChannelCycleDataBackingObject.SolutionName; }
            set { }
        }

        public double? Dilution
        {
            get { return CommandChannelCycleDataBackingObject.Dilution; }
            set { }
        }

        public double? MolecularWeight
        {
            get { return CommandChannelCycleDataBackingObject.MolecularWeight; }
            set { }
        }

        public string Verify()
        {
            return Command.Verify();
        }

        /// <summary>
        /// Empty, so refreshing the owning cycle data leaves this object unchanged.
        /// </summary>
        public void Refresh(PositionRowType positionRowType)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                _disposed = true;
            }
        }
    }
}
