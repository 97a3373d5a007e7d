/*
 * Holds one channel's data for a command in a cycle: the command, the solution position and name,
 * and optional numeric values, in serializable form.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    [DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        /// <summary>
        /// Null on a new object, since no constructor creates the list and its setter is private.
        /// </summary>
        [DataMember]
        public List<MethodBuilderEntity.Commands.CustomVariable> CustomVariableValues { get; private set; }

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
        /// These nullable values stay null until assigned, so readers must handle missing numbers.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }
    }
}
