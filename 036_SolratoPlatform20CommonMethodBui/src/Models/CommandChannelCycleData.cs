/*
 * Holds one channel's data for one command cycle: the command, channel number, solution name and
 * position, and per-channel copies of the command's custom variables. Concentration, dilution and
 * molecular weight come from the command unless the command marks them variable, in which case the
 * values stored here are used. Verification and refresh are passed back to the command, which
 * receives this object so it can update it for a given position row type.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.Positions;
    using Solrato.Platform20.Common.Resources.Attributes;
    using Solrato.Platform20.Common.Validation;
    using System.Runtime.Serialization;

    [DataContract(Name = "CommandChannelCycleData")]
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
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        /// <summary>
        /// Starts the channel as used and copies each custom variable of the command into a new
        /// CustomVariable object, so edits to these values do not change the command's own list; a
        /// null command throws at the loop.
        /// </summary>
        public CommandChannelCycleData(BaseCommand command, int channelNumber, string solutionName)
        {
            this.ChannelNumber = channelNumber;

            this.Command = command;

            this.IsChannelUsed = true;

            this.SolutionName = solutionName;

            CustomVariableValues = new List<CustomVariable>();

            foreach(var customVariable in command.CustomVariables)
            {
                CustomVariableValues.Add(new CustomVariable
                                         {
                                             Id = customVariable.Id,
                                             Name = customVariable.Name,
                                             ValueType = customVariable.ValueType,
                                             Value = customVariable.Value
                                         });
            }
        }

        public List<CustomVariable> CustomVariableValues { get; private set; }

        public int ChannelNumber { get; set; }

        public BaseCommand Command { get; set; }

        [CompareOptional]
        public InjectPosition SolutionPosition { get; set; }

        public bool IsChannelUsed { get; set; }

        public string SolutionName { get; set; }

        private bool _disposed;

        private double? _concentration;
        
        /// <summary>
        /// With IsConcentrationVariable false the getter returns Command.Concentration and ignores
        /// the stored value; the setter always stores, so a value set now shows only after the
        /// command turns the flag on. Dilution and molecular weight below follow the same rule.
        /// </summary>
        public double? Concentration
        {
            get { return Command.IsConcentrationVariable ? _concentration : Command.Concentration; }
            set { _concentration = value; }
        }

        private double? _dilution;

        public double? Dilution
        {
            get { return Command.IsDilutionVariable ? _dilution : Command.Dilution; }
            set { _dilution = value; }
        }

        private double? _molecularWeight;

        public double? MolecularWeight
        {
            get { return Command.IsMolecularWeightVariable ? _molecularWeight : Command.MolecularWeight; }
            set { _molecularWeight = value; }
        }

        public string Verify()
        {
            return Command.Verify();
        }

        /// <summary>
        /// Returns a new validation string built from a fixed constant; no state of this object is
        /// used.
        /// </summary>
        public virtual ValidationString VerifySolutionName()
        {
            return new ValidationString(35);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records that disposal ran; a second call finds the flag set and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                _disposed = true;
            }
        }

        public void Refresh(PositionRowType positionRowType)
        {
            Command.RefreshCycleInstance(this, positionRowType);
        }
    }
}
