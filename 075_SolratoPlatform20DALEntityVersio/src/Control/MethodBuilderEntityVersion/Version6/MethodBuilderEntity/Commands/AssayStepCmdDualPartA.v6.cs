using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents a DualPartA command in the method builder interface.
    /// </summary>
    [DataContract]
    public sealed class DualPartACommand : BaseCommand
    {
        #region ICommandItem Implementation

        /// <summary>
        /// Gets or sets a value indicating whether FlowRate is variable.
        /// </summary>
        /// <value>
        /// true if FlowRate is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsFlowRateVariable
        {
            // The members match DualCommand but are written in a different order, which has no
            // effect on the data contract.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the FlowRate value.
        /// </summary>
        /// <value>
        /// The FlowRate value.
        /// </value>
        [DataMember]
        public override int FlowRate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether Solution is variable.
        /// </summary>
        /// <value>
        /// true if Solution is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }


        /// <summary>
        /// Gets or sets the Solution name.
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }


        /// <summary>
        /// Gets or sets a boolean indicating whether Concentration is variable.
        /// </summary>
        /// <value>
        /// true if Concentration is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Gets or sets the Concentration value.
        /// </summary>
        /// <value>
        /// The Concentration value.
        /// </value>
        [DataMember]

        public double? Concentration { get; set; }

        /// <summary>
        /// Gets or sets the MolecularWeight value.
        /// </summary>
        /// <value>
        /// The MolecularWeight value.
        /// </value>
        [DataMember]

        public double? MolecularWeight { get; set; }

        /// <summary>
        /// Gets or sets a boolean indicating whether MolecularWeight is variable.
        /// </summary>
        /// <value>
        /// true if MolecularWeight is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets the ContactTime value.
        /// </summary>
        /// <value>
        /// The ContactTime value.
        /// </value>
        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a boolean indicating whether ContactTime is variable.
        /// </summary>
        /// <value>
        /// true if ContactTime is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsContactTimeVariable
        {
            // ContactTime and its flag are stored separately and nothing ties one to the other.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets if the CommandItem fills a whole plate rack and there is no predip station. If UsePredipPosition = true, then the rack is split in two.
        /// </summary>
        /// <value>
        /// true if the predip position is used; otherwise, false.
        /// </value>
        [DataMember]
        public override bool UsePredipPosition { get; set; }
        #endregion
    }
}
