using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Immobilization;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for cycle template.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(AbaCommand))]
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
        /// Generic key used for referring to DefaultModeRow
        /// </summary>
        protected const string DefaultModeRowKey = "DefaultModeRow";

        /// <summary>
        /// Generic key used for referring to ModeOneHertz
        /// </summary>
        protected const string ModeOneHertzKey = "ModeOneHertz";

        /// <summary>
        /// Generic key used for referring to ModeTenHertz
        /// </summary>
        protected const string ModeTenHertzKey = "ModeTenHertz";

        /// <summary>
        /// Generic key used for referring to Aprog
        /// </summary>
        protected const string AprogKey = "Aprog";

        /// <summary>
        /// Gets or sets command list.
        /// </summary>
        [DataMember]
        public List<BaseCommand> CommandList { get; protected set; }
    }// class CycleTemplate
}
