using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;
using System;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Base Immobilization command
    /// </summary>
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the report point definition. This is the old report point definition for usage with the old R3.2 instrument.
        /// This will be removed in the next releases!
        /// </summary>
        /// <value>
        /// The report point.
        /// </value>
        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [supports alternative path]
        /// </summary>
        /// <value>
        ///   <c>true</c> if [supports alternative path]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool SupportsAlternativePath { get; set; }
    }

    /// <summary>
    /// ImmobilizationCycle template
    /// </summary>
    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    }

    /// <summary>
    /// ImmobilizationMethod object used as a container for AssayStep
    /// </summary>
    [DataContract]
    public class ImmobilizationMethod : Method
    {
        #region Properties

        /// <summary>
        /// Storing the chip when selecting custom mode, for later undo.
        /// </summary>
        [DataMember]
        public string StoredChip { get; set; }

        /// <summary>
        /// Whether custom mode is selected. true if ConcentrationMode= Low / Medium / High / UserDefined
        /// </summary>
        [DataMember]
        public bool IsCustomMode { get; set; }

        #endregion
    }

    /// <summary>
    /// This command is used to inject sample solutions over a specific flow cell channel during AssayStep cycle.
    /// </summary>
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets the flow rate
        /// <see cref="InjectImmobilizationCommand.FlowRate"/>
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the contact time
        /// <see cref="InjectImmobilizationCommand.ContactTime"/>
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution
        /// <see cref="InjectImmobilizationCommand.SolutionName"/>
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is mix].
        /// <see cref="InjectImmobilizationCommand.IsMixSolutionVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsMix { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solution variable.
        /// <see cref="InjectImmobilizationCommand.IsSolutionVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is molecular weight variable.
        /// <see cref="InjectImmobilizationCommand.IsMolecularWeightVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a baseline report point is used.
        /// </summary>
        [DataMember]
        public bool BaselineReportPoint { get; set; }

        #endregion
    }

    /// <summary>
    /// This command is used to inject Ligand,but aiming to a specific Report Point level on the chip
    /// </summary>
    [DataContract]
    public class LigandAimForImmobilizationCommand : BaseImmobilizationCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets the flow cell.
        /// <see cref="LigandAimForImmobilizationCommand.FlowCell"/>
        /// </summary>
        [DataMember]
        public int FlowCell { get; set; }

        /// <summary>
        /// Gets or sets the channel.
        /// <see cref="LigandAimForImmobilizationCommand.Channel"/>
        /// </summary>
        [DataMember]
        public int Channel { get; set; }

        /// <summary>
        /// Gets or sets the target level.
        /// <see cref="LigandAimForImmobilizationCommand.TargetLevel"/>
        /// </summary>
        [DataMember]
        public int TargetLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is mix].
        /// <see cref="LigandAimForImmobilizationCommand.IsMixSolutionVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsMix { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solution variable.
        /// <see cref="LigandAimForImmobilizationCommand.IsSolutionVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is molecular weight variable.
        /// <see cref="LigandAimForImmobilizationCommand.IsMolecularWeightVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        #endregion
    }

    /// <summary>
    /// This command is used to inject Ligand,but aiming to a specific Report Point level on the chip
    /// </summary>
    [DataContract]
    public class LigandTestInjectCommand : BaseImmobilizationCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [is mix].
        /// <see cref="LigandTestInjectCommand.IsMixSolutionVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsMix { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solution variable.
        /// <see cref="LigandTestInjectCommand.IsSolutionVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is molecular weight variable.
        /// <see cref="LigandTestInjectCommand.IsMolecularWeightVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        #endregion
    }

    /// <summary>
    /// INJECTION	Wash into all flow cells of the respositioning plate.
    /// </summary>
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name of the solution
        /// <see cref="WashImmobilizationCommand.SolutionName"/>
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        #endregion
    }
}
