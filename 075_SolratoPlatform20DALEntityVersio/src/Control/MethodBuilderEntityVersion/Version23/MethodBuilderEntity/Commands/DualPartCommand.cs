using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Command DualPartCommand how can be used in an CycleTemplate
    /// </summary> 
    [DataContract]
    public sealed class DualPartCommand : BaseCommand
    {
        /// <summary>
        /// Property for InjectionPart
        /// </summary>
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        ///<summary>
        /// Property for IsFlowRateVariable
        ///</summary>    
        [DataMember]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for FlowRate
        /// </summary>
        
        [DataMember]
        public override int FlowRate
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsSolutionVariable
        /// </summary>        
        [DataMember]
        public override bool IsSolutionVariable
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
        /// Property for IsConcentrationVariable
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
            // Nullable, so unset concentration and weight stay null through a round trip.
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
        /// Property for IsMolecularWeightVariable
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for ContactTime
        /// </summary>
        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsContactTimeVariable
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for PredipPosition
        /// </summary>      
        [DataMember]
        public override bool UsePredipPosition
        {
            get;
            set;
        }
    }
}
