using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for command cycle data.
    /// </summary>
    [DataContract]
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
        /// <summary>
        /// Gets or sets all command validator rows.
        /// </summary>
        [DataMember]
        public List<CommandPositionRow> PositionRows { get; set; }

        /// <summary>
        /// Gets or sets command.
        /// </summary>
        [DataMember]
        public BaseCommand Command { get; set; }
    }
}
