namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands;

    /// <summary>
    /// A template for one cycle.
    /// This has information about command types and commands' settings.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Commands.DualCommand))]
    [KnownType(typeof(Commands.DualPartACommand))]
    [KnownType(typeof(Commands.AnalyteCommand))]
    [KnownType(typeof(Commands.CaptureCommand))]
    [KnownType(typeof(Commands.CarryOverCommand))]
    [KnownType(typeof(Commands.WaitCommand))]
    [KnownType(typeof(Commands.WashCommand))]
    [KnownType(typeof(Commands.EnhancementCommand))]
    [KnownType(typeof(Commands.GeneralCommand))]
    [KnownType(typeof(Commands.RegenerationCommand))]
    [KnownType(typeof(Commands.SingleCycleKineticsCommand))]
    [KnownType(typeof(Commands.SolventCorrectionClassicCommand))]
    [KnownType(typeof(Commands.AbaCommand))]
    [KnownType(typeof(Immobilization.BaseImmobilizationCommand))]
    [KnownType(typeof(Immobilization.InjectImmobilizationCommand))]
    [KnownType(typeof(Immobilization.WashImmobilizationCommand))]
    public class CycleTemplate
    {
        /// <summary>
        /// The aprog key.
        /// </summary>
        protected const string AprogKey = "Aprog";

        /// <summary>
        /// The default mode row key.
        /// </summary>
        protected const string DefaultModeRowKey = "DefaultModeRow";

        /// <summary>
        /// The mode one hertz key.
        /// </summary>
        protected const string ModeOneHertzKey = "ModeOneHertz";

        /// <summary>
        /// The mode ten hertz key.
        /// </summary>
        protected const string ModeTenHertzKey = "ModeTenHertz";

        /// <summary>
        /// Gets or sets the command list.
        /// </summary>
        /// <value>The command list.</value>
        [DataMember]
        public List<BaseCommand> CommandList { get; set; }
    }
}
