/*
 * Holds one channel's data for a command within a cycle: the command, channel number and use flag,
 * solution name and position, optional concentration, dilution and molecular weight, and custom
 * variable values. It is the plain ICommandChannelCycleData implementation. The mapped wrappers
 * can hold it as their backing object, and position rows list it per channel.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    /// <summary>
    /// Command is declared as the abstract BaseCommand, so each concrete command that may be stored
    /// there must be listed here. A command of an unlisted type fails to serialize or deserialize.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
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
        /// No constructor creates this list, so it is null until deserialized. The private setter
        /// keeps outside code from replacing it.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; }

        #region ICommandChannelCycleData Members
        /// <summary>
        /// <see cref="ICommandChannelCycleData.ChannelNumber"/>
        /// </summary>
        [DataMember]
        public int ChannelNumber { get; set; }
        /// <summary>
        /// <see cref="ICommandChannelCycleData.Command"/>
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
        /// <summary>
        /// <see cref="ICommandChannelCycleData.IsChannelUsed"/>
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }
        /// <summary>
        /// <see cref="ICommandChannelCycleData.SolutionName"/>
        /// </summary>
        [DataMember]
        public string SolutionName { get; set; }
        /// <summary>
        /// <see cref="ICommandChannelCycleData.Concentration"/>
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }
        /// <summary>
        /// <see cref="ICommandChannelCycleData.Dilution"/>
        /// </summary>
        [DataMember]
        public double? Dilution { get; set; }
        /// <summary>
        /// <see cref="ICommandChannelCycleData.MolecularWeight"/>
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion
    }
}
