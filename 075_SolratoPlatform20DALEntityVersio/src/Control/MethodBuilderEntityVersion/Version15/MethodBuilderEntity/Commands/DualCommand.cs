/*
 * A sealed dual command that holds the solution, flow rate, concentration, molecular weight,
 * contact time and predip settings, with a variable flag for most values. It is serialized member
 * by member, with no behaviour of its own.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands
{ 
    [DataContract]
    public sealed class DualCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set;}

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set;}

        /// <summary>
        /// Concentration and MolecularWeight are nullable members added by this class. Null means
        /// no value was stored.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }  

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
