using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity.Positions;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
{
    /// <summary>
    /// Solution and channel data for one command in one cycle.
    /// </summary>
    [DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        /// <summary>
        /// List of Custom Variable Values that are bound to the current command channel cycle data.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; }


        /// <summary>
        /// The channel that the solution will be injected into.
        /// </summary>
        [DataMember]
        public int ChannelNumber { get; set; }


        /// <summary>
        /// The command that the solution is injected in
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }


        /// <summary>
        /// Defines the location of the solution.
        /// </summary>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public string SolutionName { get; set; }

        /// <summary>
        /// Null means the value was not given.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }
    }
}
