/*
 * Holds a cycle's commands as a data contract. Each KnownType attribute names a concrete command
 * class, including the immobilization ones, so the data contract serializer can rebuild the right
 * subclass for every BaseCommand entry in CommandList. CommandList has a protected setter, so
 * outside code can only change the list's contents, while derived templates or the serializer
 * replace the list itself.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    /// <summary>
    /// Represents a CycleTemplate.
    /// </summary>
    [DataContract]
    [KnownType(typeof (GeneralCommand))]
    [KnownType(typeof (AnalyteCommand))]
    [KnownType(typeof (CaptureCommand))]
    [KnownType(typeof (WaitCommand))]
    [KnownType(typeof (WashCommand))]
    [KnownType(typeof (RegenerationCommand))]
    [KnownType(typeof (AbaCommand))]
    [KnownType(typeof (CarryOverCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof (SolventCorrectionClassicCommand))]
    [KnownType(typeof (SingleCycleKineticsCommand))]
    [KnownType(typeof (BaseImmobilizationCommand))]
    [KnownType(typeof (InjectImmobilizationCommand))]
    [KnownType(typeof (WashImmobilizationCommand))]
    public class CycleTemplate
    {
        /// <summary>
        /// These protected constants are compile-time values rather than data members, so they
        /// never appear in the serialized contract; derived templates can use them as keys.
        /// </summary>
        protected const string AprogKey = "Aprog";
        protected const string DefaultModeRowKey = "DefaultModeRow";
        protected const string ModeOneHertzKey = "ModeOneHertz";
        protected const string ModeTenHertzKey = "ModeTenHertz";

        /// <summary>
        /// Gets or sets the command list.
        /// </summary>
        /// <value>
        /// The command list.
        /// </value>
        [DataMember]
        public List<BaseCommand> CommandList { get; protected set; }
    }
}
