/*
 * Describes one command placed in a cycle together with its position rows, each row holding
 * per-channel data, and a list of child entries of the same type, which makes the structure a tree
 * of commands.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    /// <summary>
    /// Lists the concrete command types for Command and the three row types that can stand in
    /// PositionRows, which is declared with the interface type ICommandPositionRow.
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
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        /// <summary>
        /// Settable only from within this class or by the serializer, and with no initializer, so
        /// code has to check it for null before adding children.
        /// </summary>
        [DataMember] public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }
        [DataMember] public List<ICommandPositionRow> PositionRows { get; set; }
        [DataMember] public BaseCommand Command { get; set; }
    }
}
