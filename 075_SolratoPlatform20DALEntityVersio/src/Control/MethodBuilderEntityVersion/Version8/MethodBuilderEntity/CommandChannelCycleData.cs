using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    /// <summary>
    /// This list has no mapped cycle-data types, so a CommandChannelCycleData graph can only carry
    /// the command types named here.
    /// </summary>
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(DualCommand))]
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
    [DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        /// <summary>
        /// CustomVariableValues has only a private setter and no constructor creates the list, so
        /// it is null unless deserialization supplies it.
        /// </summary>
        private List<CustomVariable> _customVariableValues;
        /// <summary>
        /// Gets the custom variable values of the channel.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get { return _customVariableValues; } private set { _customVariableValues = value; } }

        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        [DataMember]
        public int ChannelNumber { get; set; }

        /// <summary>
        /// Gets or sets the backlinked Command.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the position of the solution.
        /// </summary>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the channel is to be used or not.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        [DataMember]
        public string SolutionName { get; set; }

        #region Interface ISingleCycleKineticsCommandChannelCycleData Implementation

        /// <summary>
        /// Gets or sets the Concentration attribute of the entity.
        /// </summary>
        [DataMember]
        public double? Concentration
        {
            // Concentration, Dilution and MolecularWeight are nullable, and null means the value
            // was never entered for this channel.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Dilution attribute of the entity.
        /// </summary>
        [DataMember]
        public double? Dilution
        {
            get;
            set;
        }

        #endregion

        #region Interface IMLWCommandChannelCycleDataTransfer Implementation

        /// <summary>
        /// Gets or sets the molecular weight attribute of the entity.
        /// </summary>
        [DataMember]
        public double? MolecularWeight
        {
            get;
            set;
        }

        #endregion
    }
}
