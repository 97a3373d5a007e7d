/*
 * Pairs a command with its position rows. PositionRows is typed as ICommandPositionRow, so the
 * KnownType entries for CommandPositionRow and CommandPositionRowMapped let either class be stored
 * and read in the list, and the command entries do the same for Command.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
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
    public class CommandCycleData
    {
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }
    }
}
