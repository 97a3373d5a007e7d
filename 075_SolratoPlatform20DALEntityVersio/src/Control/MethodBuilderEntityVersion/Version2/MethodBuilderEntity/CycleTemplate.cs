/*
 * Data contract for a cycle template holding an ordered list of commands typed as BaseCommand. The
 * list's setter is protected, so only subclasses or the serializer can replace it, and the key
 * constants are likewise visible only to subclasses.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
    /// <summary>
    /// Each KnownType entry lets the serializer write and read that concrete command type inside
    /// CommandList; a derived command type left off this list fails to serialize in the list.
    /// </summary>
    [DataContract]
    [KnownType(typeof (AnalyteCommand))]
    [KnownType(typeof (CaptureCommand))]
    [KnownType(typeof (CarryOverCommand))]
    [KnownType(typeof (WaitCommand))]
    [KnownType(typeof (WashCommand))]
    [KnownType(typeof (EnhancementCommand))]
    [KnownType(typeof (GeneralCommand))]
    [KnownType(typeof (RegenerationCommand))]
    [KnownType(typeof (SingleCycleKineticsCommand))]
    [KnownType(typeof (SolventCorrectionClassicCommand))]
    [KnownType(typeof (AbaCommand))]
    [KnownType(typeof (BaseImmobilizationCommand))]
    [KnownType(typeof (InjectImmobilizationCommand))]
    [KnownType(typeof (WashImmobilizationCommand))]
    public class CycleTemplate
    {
        protected const string AprogKey = "Aprog";
        protected const string DefaultModeRowKey = "DefaultModeRow";
        protected const string ModeOneHertzKey = "ModeOneHertz";
        protected const string ModeTenHertzKey = "ModeTenHertz";

        /// <summary>
        /// Not created here; it stays null unless a subclass or deserialization sets it.
        /// </summary>
        [DataMember]
        public List<BaseCommand> CommandList { get; protected set; }
    }
}
