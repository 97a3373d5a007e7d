using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents an ABA command in the method builder interface.
    /// </summary>
    [DataContract]
    public sealed class AbaCommand : BaseCommand
    {

        /// <summary>
        /// Gets or sets a bool indicating if the solution of an ABA command is variable.
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable
        {
            // Every member overrides a BaseCommand member so that this version reads and writes
            // its own data contract.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ISolution being used as part of an ABA command.
        /// </summary>
        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a bool indicating if the flanking ISolution of an ABA command is variable.
        /// </summary>
        [DataMember]
        public override bool IsSolutionFlankingVariable
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the flanking ISolution being used as part of an ABA command.
        /// </summary>
        [DataMember]
        public override string SolutionNameFlanking
        {
            // Works with FlankingSolutionGroup, which tells where the flanking solution is
            // positioned.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Positioning group for the flanking ISolution.
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
        public PositioningEntity.PositioningGroup FlankingSolutionGroup
        {
            // Stored under the element name "PositioningGroup" instead of the property name; keep
            // that name so old files still bind.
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
        /// Gets or sets a bool indicating if the concentration of an ABA command is variable.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            get;
            set;
        }

       
        /// <summary>
        /// Gets or sets a bool indicating if the molecular weight of an ABA command is variable.
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the concentration of the command
        /// </summary>
        [DataMember]
        public double? Concentration
        {
            // Nullable, so an empty value stays null and does not become zero. The matching
            // Is...Variable flag is stored separately.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the molecular weight of the command
        /// </summary>
        [DataMember]
        public double? MolecularWeight
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the contact Time for running an ABA command.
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
        /// Gets or sets the contact time to be used before injecting the analyte for the ABA command. 
        /// </summary>
        [DataMember(Name="PreAnalyteContactTime")]
        public override int FlankingContactTime
        {
            // Stored as "PreAnalyteContactTime"; renaming the element would drop this value from
            // old files.
            get;
            set;
        }

        
        /// <summary>
        /// Gets or sets if the flanking contact time is a variable.
        /// </summary>
        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set;}

        /// <summary>
        /// Gets or sets a bool indicating if the command fills a whole plate rack and there is no predip station in order to create a predip position.
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition
        {
            // Stored as given; this class does nothing about the rack layout.
            get;
            set;
        }
        
    }
}
