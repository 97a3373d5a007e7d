using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity.Positions;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// This class represents the AssayStepCycleRun.CommandCycleData.CommandPositionRow.ICommandChannelCycleData,
    /// by serializing a CommandChannelCycleDataMapped which represents the source.
    /// </summary>
    [DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the custom variable values.
        /// </summary>
        /// <value>
        /// The custom variable values.
        /// </value>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; set; }

        /// <summary>
        /// <see cref="CommandChannelCycleDataMapped.ChannelNumber"/>
        /// </summary>
        [DataMember]
        public int ChannelNumber { get; set; }

        /// <summary>
        /// <see cref="CommandChannelCycleDataMapped.Command"/>
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// <see cref="CommandChannelCycleDataMapped.SolutionPosition"/>
        /// </summary>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// <see cref="CommandChannelCycleDataMapped.IsChannelUsed"/>
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// <see cref="CommandChannelCycleDataMapped.SolutionName"/>
        /// </summary>
        [DataMember]
        public string SolutionName { get; set; }

        /// <summary>
        /// <see cref="CommandChannelCycleDataMapped.Concentration"/>
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// <see cref="CommandChannelCycleDataMapped.Dilution"/>
        /// </summary>
        [DataMember]
        public double? Dilution { get; set; }

        /// <summary>
        /// <see cref="CommandChannelCycleDataMapped.MolecularWeight"/>
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

    }
}
