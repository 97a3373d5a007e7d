/*
 * Holds one channel's settings for a command within a cycle: the command, channel number, usage
 * flag, solution name and inject position, custom variable values, and optional concentration,
 * dilution and molecular weight. It is one of the three ICommandChannelCycleData types that the
 * position-row classes list as known types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; set; }

        [DataMember]
        public Int32 ChannelNumber { get; set; }
        [DataMember]
        public BaseCommand Command { get; set; }
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
        [DataMember]
        public bool IsChannelUsed { get; set; }
        [DataMember]
        public String SolutionName { get; set; }
        /// <summary>
        /// These are nullable, so an unset value stays null rather than reading as zero.
        /// </summary>
        [DataMember]
        public Nullable<Double> Concentration { get; set; }
        [DataMember]
        public Nullable<Double> Dilution { get; set; }

        [DataMember]
        public Nullable<double> MolecularWeight
        {
            get;
            set;
        }
    }
}
