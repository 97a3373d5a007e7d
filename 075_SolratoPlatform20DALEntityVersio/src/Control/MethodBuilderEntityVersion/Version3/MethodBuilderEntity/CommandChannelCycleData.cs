/*
 * Holds what one channel contributes to a command cycle: the command, an inject position, the
 * solution name, a dilution, optional concentration and molecular weight, and custom variable
 * values. The KnownType list lets the BaseCommand member hold any of the listed command classes
 * when stored and read.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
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
    [DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; }

        [DataMember]
        public int ChannelNumber
        {
            get;
            set;
        }

        [DataMember]
        public BaseCommand Command
        {
            get;
            set;
        }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public string SolutionName { get; set; }

        /// <summary>
        /// Nullable, so a missing value stays null and differs from zero; Dilution is a plain
        /// double and defaults to 0.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double Dilution { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

    }
}
