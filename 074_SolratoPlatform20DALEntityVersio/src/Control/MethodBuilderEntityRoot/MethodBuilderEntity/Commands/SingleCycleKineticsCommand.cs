/*
 * Data contract for a command kind that stores solution, contact time, flow rate and dissociation
 * time with their variable flags, and a nullable molecular weight. It also stores a count of
 * concentrations per cycle, which is its own member rather than an override of BaseCommand.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Single cycle kinetics command. It holds several concentrations per cycle and a
    /// dissociation phase.
    /// </summary>
    [DataContract]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// Plain int with no range check here, so zero or a negative count is stored as given.
        /// </summary>
        [DataMember]
        public int ConcentrationsPerCycle
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }


        /// <summary>
        /// Unlike the other solution commands shown, it has no Concentration member, only this
        /// nullable weight, which is null when not set.
        /// </summary>
        [DataMember]
        public double? MolecularWeight
        {
            get;
            set;
        }


        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }


        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsContactTimeVariable
        {
            get;
            set;
        }


        [DataMember]
        public override int FlowRate
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }


        [DataMember]
        public override int DissociationTime
        {
            get; 
            set;
        }


        [DataMember]
        public override bool IsDissociationTimeVariable
        {
            get; 
            set;
        }
    }
}
