using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Command RegenerationCommand as used in an CycleTemplate
    /// </summary>     
    [DataContract]
    public sealed class RegenerationCommand : BaseCommand
    {
        /// <summary>
        /// Property for PredipPosition
        /// </summary>      
        [DataMember]
        public override bool UsePredipPosition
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
        /// Property IsHighViscosity
        /// </summary>
        [DataMember]
        public override bool IsHighViscosity
        {
            // Specific to regeneration among the commands here; defaults to false when missing.
            get;
            set;
        }

        /// <summary>
        /// Property for Flowrate 
        /// </summary>       
        [DataMember]
        public override int FlowRate
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsFlowRateVariable
        /// </summary> 
        [DataMember]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }
    }
}
