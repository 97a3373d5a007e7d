using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents a Single Cycle Kinetics command in the method builder interface.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    
    
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the number concentrations per cycle
        /// </summary>
        [DataMember]
        public int ConcentrationsPerCycle
        {
            // ConcentrationsPerCycle is stored as given; nothing checks it against the data.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the solution is variable.
        /// </summary>
        /// <value>
        /// true if the solution is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the molecular weight is variable.
        /// </summary>
        /// <value>
        /// true if the molecular weight is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        /// <summary>
        /// Gets or sets the molecular weight of the solution
        /// </summary>
        [DataMember]
        public double? MolecularWeight
        {
            // Nullable, so an unset value stays null. This command stores no concentration.
            get;
            set;
        }

        #region ICommandItem Implementation

        /// <summary>
        /// Gets or sets the name of the ISolution to be used.
        /// </summary>
        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the contact time for each of the analyte concentrations injected. 
        /// </summary>
        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool indicating if the ContactTime is variable.
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable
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
        /// Gets or sets the time dissociation is to be carried out after each sample concentration is injected first injected was not blank buffer.
        /// </summary>
        [DataMember]
        public override int DissociationTime
        {
            // DissociationTime is stored separately from its Is...Variable flag.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool indicating if the dissociation time is variable.
        /// </summary>
        [DataMember]
        public override bool IsDissociationTimeVariable
        {
            get;
            set;
        }

        #endregion
    }
}
