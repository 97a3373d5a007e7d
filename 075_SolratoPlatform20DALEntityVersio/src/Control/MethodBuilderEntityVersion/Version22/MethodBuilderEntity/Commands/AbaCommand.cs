using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    /// <summary>
    /// This class represents aba command.
    /// </summary>
    [DataContract]
    public sealed class AbaCommand : BaseCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solution variable.
        /// <see cref="AbaCommand.IsSolutionVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// <see cref="AbaCommand.SolutionName"/>
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solution variable.
        /// <see cref="AbaCommand.IsSolutionFlankingVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsSolutionFlankingVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// <see cref="AbaCommand.SolutionNameFlanking"/>
        /// </summary>
        [DataMember]
        public override string SolutionNameFlanking { get; set; }

        /// <summary>
        /// Gets the flanking solution positioning group
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
        public PositioningGroup FlankingSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets the flow rate
        /// <see cref="AbaCommand.FlowRate"/>
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is flow rate variable.
        /// <see cref="AbaCommand.IsFlowRateVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is concentration variable.
        /// <see cref="AbaCommand.IsConcentrationVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is molecular weight variable.
        /// <see cref="AbaCommand.IsMolecularWeightVariable"/>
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
        /// Gets or sets the contact time
        /// <see cref="AbaCommand.ContactTime"/>
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is flanking contact time variable.
        /// <see cref="AbaCommand.IsFlankingContactTimeVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the duration of the 'inject pre analyte'
        /// <see cref="AbaCommand.FlankingContactTime"/>
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is contact time variable.
        /// <see cref="AnalyteCommand.IsContactTimeVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use predip position].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use predip position]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool UsePredipPosition { get; set; }
        #endregion
    }
}
