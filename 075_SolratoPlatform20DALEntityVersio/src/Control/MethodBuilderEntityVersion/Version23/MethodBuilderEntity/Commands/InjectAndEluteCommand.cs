using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class InectAndEluteCommand
    /// </summary>    
    [DataContract]
    public class InjectAndEluteCommand : BaseCommand
    {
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
        /// Property for IsSolutionVariable
        /// </summary>        
        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }


        /// <summary>
        /// Propertu for ContactTime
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
        /// Property for ElutionSolution
        /// </summary>       
        [DataMember]
        public string ElutionSolution
        {
            // Each solution name has its own variable flag; keep the pairs together when
            // converting.
            get;
            set;
        }

        /// <summary>
        /// Property for IsElutionSolutionVariable
        /// </summary>       
        [DataMember]
        public bool IsElutionSolutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for DepositionSolution
        /// </summary>       
        [DataMember]
        public string DepositionSolution
        {
            get;
            set;
        }
       
        /// <summary>
        /// Property for IsDepositionSolutionVariable
        /// </summary> 
        [DataMember]
        public bool IsDepositionSolutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for WashSolutionIae
        /// </summary>
        [DataMember]
        public string WashSolutionIae
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsWashSolutionIaeVariable
        /// </summary> 
        [DataMember]
        public bool IsWashSolutionIaeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for Repetitions
        /// </summary> 
        [DataMember]
        public int Repetitions
        {
            // Repetition count is stored as given, with nothing here limiting its range.
            get;
            set;
        }

        /// <summary>
        /// Property for IsIncubationTimeVariable
        /// </summary> 
        [DataMember]
        public bool IsIncubationTimeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IncubationTime
        /// </summary>
        [DataMember]
        public int IncubationTime
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsDepositionVolumeVariable
        /// </summary>
        [DataMember]
        public bool IsDepositionVolumeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for DepositionVolume
        /// </summary>
        [DataMember]
        public double DepositionVolume
        {
            // Not nullable, so an absent value reads back as zero.
            get;
            set;
        }

        /// <summary>
        /// Property for IsRepetitionsVariable
        /// </summary>
        [DataMember]
        public bool IsRepetitionsVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for DesposistionSoltion
        /// </summary>
        [DataMember]
        public PositioningGroup DepositionSolutionGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Property for ElutionSoltionGroup
        /// </summary>
        [DataMember]
        public PositioningGroup ElutionSolutionGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Property for WashSoltionGroup
        /// </summary> 
        [DataMember]
        public PositioningGroup WashSolutionGroup
        {
            get;
            set;
        }


        /// <summary>
        /// Property ReturnPosition
        /// </summary>
        [DataMember]
        public PositioningGroup ReturnPositionGroup
        {
            // Null when no return position was stored.
            get;
            set;
        }

    }
}
