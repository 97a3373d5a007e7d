/*
 * Holds the per-channel settings of one command in a cycle: the channel number, the command, where
 * its solution is drawn from, whether the channel is used, and the solution's name, concentration,
 * dilution and molecular weight. It is a plain data contract with no logic, read and written by
 * the data contract serializer as one of the implementations of ICommandChannelCycleData.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    /// <summary>
    /// Command is declared as BaseCommand, so each concrete command type that may be stored there
    /// has to be listed here; a command of an unlisted type makes serialization or deserialization
    /// of this object fail.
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
    public class CommandChannelCycleData:ICommandChannelCycleData
    {
        /// <summary>
        /// Only the serializer or code in this class can set this list, and the class gives it no
        /// initializer, so an object created with new starts with null here.
        /// </summary>
        [DataMember] public List<CustomVariable> CustomVariableValues { get; private set; }

        [DataMember] public int ChannelNumber { get; set; }
        [DataMember] public BaseCommand Command { get; set; }
        [DataMember] public InjectPosition SolutionPosition { get; set; }
        [DataMember] public bool IsChannelUsed { get; set; }
        [DataMember] public string SolutionName { get; set; }
        [DataMember] public double? Concentration { get; set; }
        [DataMember] public double? Dilution { get; set; }
        [DataMember] public double? MolecularWeight { get; set; }
    }
}
