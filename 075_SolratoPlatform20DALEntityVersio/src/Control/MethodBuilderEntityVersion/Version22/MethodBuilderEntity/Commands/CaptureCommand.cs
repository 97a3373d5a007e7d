using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Capture Command
    /// </summary>
    [DataContract]
    public sealed class CaptureCommand : BaseCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solution variable.
        /// <see cref="CaptureCommand.IsSolutionVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// <see cref="CaptureCommand.SolutionName"/>
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets the contact time
        /// <see cref="CaptureCommand.ContactTime"/>
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is contact time variable.
        /// <see cref="CaptureCommand.IsContactTimeVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is concentration variable.
        /// <see cref="CaptureCommand.IsConcentrationVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is molecular weight variable.
        /// <see cref="CaptureCommand.IsMolecularWeightVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Gets or sets the molecular weight.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use predip position].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use predip position]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Gets or sets the flow rate
        /// <see cref="CaptureCommand.FlowRate"/>
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is flow rate variable.
        /// <see cref="CaptureCommand.IsFlowRateVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
        #endregion

    }
}
