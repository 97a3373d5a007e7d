/*
 * Holds one channel's settings for a command within a cycle: the command, the inject position of
 * its solution, whether the channel is used, and optional concentration, dilution and molecular
 * weight. It implements ICommandChannelCycleData so a position row can keep it in one channel list
 * with the mapped variants.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
    /// <summary>
    /// These known types let the Command member hold any of the listed command subclasses; a
    /// subclass absent from the known types in use cannot be read back through it.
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
        /// Private setter: only this class or deserialization replaces the list; callers edit its
        /// contents.
        /// </summary>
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
        /// Nullable doubles let a channel leave a value unset, which stays distinct from zero.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? Dilution { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
    }
}
