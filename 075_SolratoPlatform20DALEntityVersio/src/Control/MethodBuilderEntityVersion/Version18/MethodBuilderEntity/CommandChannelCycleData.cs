/*
 * Holds one channel's values for a command within a position row: the channel number and use flag,
 * the command, the inject position, custom variable values, and the solution's name,
 * concentration, dilution and molecular weight.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    [DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; set; }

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
        /// These three nullable values let a channel leave a quantity unset, and null is kept apart
        /// from 0 when serialized.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }
    }
}
