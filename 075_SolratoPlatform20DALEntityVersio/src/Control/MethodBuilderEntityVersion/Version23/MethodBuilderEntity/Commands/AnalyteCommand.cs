using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Command AnalyteCommand used in CycleTemplate
    /// </summary>       
    [DataContract]
    
    public class AnalyteCommand : BaseCommand
    {
        /// <summary>
        /// Property for InjectionType
        /// </summary>
        [DataMember]
        public InjectionType InjectionType { get; set; }

        /// <summary>
        /// Property for Solution 
        /// </summary>
        /// <remarks>
        /// Links the Solution.Name to the run position definition
        /// </remarks>
        
        [DataMember]
        public sealed override bool IsSolutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for SolutionName
        /// </summary>
        
        [DataMember]
        public override string SolutionName
        {
            get; 
            set;
        }

        /// <summary>
        /// Property for Concentration
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for Concentration
        /// </summary>
        [DataMember]
        public double? Concentration
        {
            // Null means no concentration was given; zero would be a real value.
            get;
            set;
        }

        /// <summary>
        /// Property for Dilution
        /// </summary>
        [DataMember]
        public override bool IsDilutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for Dilution
        /// </summary>
        [DataMember]
        public override double? Dilution
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsMolecularWeightVariable
        /// </summary>
        
        [DataMember]        
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for MolecularWeight
        /// </summary>
        [DataMember]        
        public double? MolecularWeight
        {
            get;
            set;
        }

        /// <summary>
        /// Property for Mix
        /// </summary>       
        [DataMember]
        public sealed override bool IsMix
        {
            get;
            set;
        }

        /// <summary>
        /// Property for MixWellVolume
        /// </summary>        
        [DataMember]
        public override int MixWellVolume
        {
            get;
            set;
        }

        /// <summary>
        /// Property for MixFraction
        /// </summary>       
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction
        {
            get;
            set;
        }

        /// <summary>
        /// Property for StabilizationPeriod
        /// </summary>        
        [DataMember]
        public override int StabilizationPeriod
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsStabilizationPeriod
        /// </summary>       
        [DataMember]
        public override bool IsStabilizationPeriod
        {
            get;
            set;
        }

        /// <summary>
        /// Property for FlowRate
        /// </summary>
        
        [DataMember]
        public sealed override int FlowRate
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsFlowRateVariable
        /// </summary>        
        [DataMember]
        public sealed override bool IsFlowRateVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for DissociationTime
        /// </summary>        
        [DataMember]
        public sealed override int DissociationTime
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsDissociationTimeVariable
        /// </summary>       
        [DataMember]
        public sealed override bool IsDissociationTimeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for ContactTime (Ligand Assoc)
        /// </summary>        
        [DataMember]
        public sealed override int ContactTime
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsContactTimVariable
        /// </summary>        
        [DataMember]
        public sealed override bool IsContactTimeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsPredipPosition
        /// </summary>        
        [DataMember]
        public override bool UsePredipPosition
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsMixSolutionVariable
        /// </summary>        
        [DataMember]
        public override bool IsMixSolutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsMixFractionVariable
        /// </summary>       
        [DataMember]
        public override bool IsMixFractionVariable
        {
            get;
            set;
        }
    }
}
