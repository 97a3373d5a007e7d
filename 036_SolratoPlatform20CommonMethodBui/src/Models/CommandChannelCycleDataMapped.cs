/*
 * Wraps another channel cycle data object and shows it under a different solution name. Channel
 * number, custom variables, concentration, dilution, molecular weight and the base solution name
 * are read live from the backing object, while the channel-used flag, command and solution
 * position are held here. Setters for the mapped values are empty, so writes to them are dropped;
 * ChannelNumber is the exception and writes through to the backing object.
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

    [DataContract(Name = "CommandChannelCycleDataMapped")]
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
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        private bool _disposed;

        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Leaves the backing object null; every getter that reads it throws until
        /// CommandChannelCycleDataBackingObject is assigned.
        /// </summary>
        public CommandChannelCycleDataMapped()
        {
        }

        /// <summary>
        /// IsChannelUsed and Command are copied once, so later changes to them on the backing
        /// object are not seen here.
        /// </summary>
        public CommandChannelCycleDataMapped(ICommandChannelCycleData commandCycleData, string solutionPostSuffix)
        {
            IsChannelUsed = commandCycleData.IsChannelUsed;
            CommandChannelCycleDataBackingObject = commandCycleData;
            Command = commandCycleData.Command;
            SolutionPostSuffix = solutionPostSuffix;
        }

        public string SolutionPostSuffix { get; set; }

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
        /// Appends the suffix when it is non-empty: backing name "Buffer" with suffix "_2" gives
        /// "Buffer_2"; a null or empty suffix returns the backing name unchanged. The setter
        /// ignores its value.
        /// </summary>
        public virtual string SolutionName
        {
            get
            {
                if(!string.IsNullOrEmpty(this.SolutionPostSuffix))
                {
                    return CommandChannelCycleDataBackingObject.SolutionName + this.SolutionPostSuffix;
                }
                else
                {
                    return CommandChannelCycleDataBackingObject.SolutionName;
                }
            }
            set { }
        }
        
        public virtual double? Concentration
        {
            get { return CommandChannelCycleDataBackingObject.Concentration; }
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
        /// Does nothing, so a refresh from CommandCycleData leaves this object as it is.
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
