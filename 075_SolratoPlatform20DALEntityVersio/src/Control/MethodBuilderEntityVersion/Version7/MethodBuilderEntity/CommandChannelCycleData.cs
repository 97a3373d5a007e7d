/*
 * Holds the data for one command on one channel in a cycle: the command itself, the solution
 * position and name, whether the channel is used, optional concentration, dilution and molecular
 * weight values, and custom variable values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity
{
    /// <summary>
    /// Command is declared as the abstract BaseCommand, so each concrete command type that may
    /// appear in it must be listed here for the serializer to read it back.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; } 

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
        /// Nullable, so a missing value stays distinct from zero; the same holds for Dilution and
        /// MolecularWeight.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }
    }
}
