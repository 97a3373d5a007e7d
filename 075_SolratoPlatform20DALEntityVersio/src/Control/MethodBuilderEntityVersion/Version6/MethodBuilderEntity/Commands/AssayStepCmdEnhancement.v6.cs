using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents a Enhancement command in the method builder interface.
    /// </summary>
    [DataContract]
    public sealed class EnhancementCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether the solution is variable.
        /// </summary>
        /// <value>
        /// true if the solution is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable
        {
            // Each override gives BaseCommand's member the storage of this version.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the solution used.
        /// </summary>
        /// <value>
        /// The name of the solution.
        /// </value>
        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the flow rate used for this command.
        /// </summary>
        [DataMember]
        public override int FlowRate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool indicating if the flow rate is variable.
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether the concentration is variable.
        /// </summary>
        /// <value>
        /// true if the cocentration is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the molecular weight is variable.
        /// </summary>
        /// <value>
        /// true if the molecular weight is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        /// <summary>
        /// Gets or sets the concentration of the solution
        /// </summary>
        [DataMember]
        public double? Concentration
        {
            // Nullable, so an unset value stays null rather than zero.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the molecular weight of the solution
        /// </summary>
        [DataMember]
        public double? MolecularWeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the contactTime.
        /// </summary>
        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool indicating if the contact time is variable.
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets a bool indicating if the command fills a whole plate rack and there is no predip station in order to create a predip position.
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition
        {
            // Stored as given; nothing in this class acts on it.
            get;
            set;
        }
    }
}
