/*
 * Serializable tree node tying a command to its per-channel position rows, with child nodes nested
 * in ChildCommandCycleDataList. The known types let the abstract Command and the interface-typed
 * PositionRows deserialize to their concrete command and row classes.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    /// <summary>
    /// The three position row classes listed here are the forms PositionRows can take when read
    /// back.
    /// </summary>
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [DataContract]
    public class CommandCycleData
    {
        /// <summary>
        /// Returns the Child Command Cycle data list
        /// </summary>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

        #region Data fields

        /// <summary>
        /// Gets or sets the commands in a list of ICommandPositionRow for each channel. 
        /// </summary>
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        /// <summary>
        /// Backlink to Command
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }

        #endregion
    }
}
