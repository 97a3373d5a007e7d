/*
 * Holds the values a command takes on one channel in one cycle: the solution and its position,
 * whether the channel is used, optional concentration, dilution and molecular weight, and custom
 * variable values. Because it implements ICommandChannelCycleData, it can share a list of channel
 * entries with the mapped variants.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        #region Properties

        /// <summary>
        /// The setter is private and no constructor creates the list. It stays null on a new
        /// instance, so calling Add on it throws until the serializer or this class assigns it.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; }

        #region ICommandChannelCycleData Members

        [DataMember]
        public int ChannelNumber { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public string SolutionName { get; set; }

        /// <summary>
        /// The three nullable values are written as nil when unset, which keeps "no value" apart
        /// from zero.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

        #endregion
    }
}
