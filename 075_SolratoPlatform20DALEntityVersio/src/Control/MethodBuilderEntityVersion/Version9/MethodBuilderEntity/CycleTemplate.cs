/*
 * Holds the ordered list of commands that make up a cycle, along with key names kept as constants
 * for use by this class and derived classes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    /// <summary>
    /// Unlike the other cycle data classes here, this list also names AbaCommand and the
    /// immobilization command types, so a template's CommandList can hold those.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AbaCommand))]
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
    [KnownType(typeof(BaseImmobilizationCommand))]
    [KnownType(typeof(InjectImmobilizationCommand))]
    [KnownType(typeof(WashImmobilizationCommand))]
    public class CycleTemplate
    {
        /// <summary>
        /// Constants are not data members, so these keys are never written to or read from stored
        /// data; changing them alters no stored content.
        /// </summary>
        protected const string AprogKey = "Aprog";
        protected const string DefaultModeRowKey = "DefaultModeRow";
        protected const string ModeOneHertzKey = "ModeOneHertz";
        protected const string ModeTenHertzKey = "ModeTenHertz";
        
        [DataMember] public List<BaseCommand> CommandList { get; protected set; }
    }
}
