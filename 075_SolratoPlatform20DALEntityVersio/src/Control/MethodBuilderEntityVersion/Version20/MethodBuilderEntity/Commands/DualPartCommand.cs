/*
 * One part of a dual injection, sealed and stored by data contract, carrying its own solution,
 * flow rate, contact time, concentration, molecular weight and predip use, with a variability flag
 * beside each setting.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    /// <summary>
    /// This class defines a dual part command.
    /// </summary>
    [DataContract]
    public sealed class DualPartCommand : BaseCommand
    {
        /// <summary>
        /// Identifies which part of the injection this command stands for, taking its values from
        /// the InjectionPart enum.
        /// </summary>
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public Nullable<double> Concentration { get; set; }

        [DataMember]
        public Nullable<double> MolecularWeight { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
