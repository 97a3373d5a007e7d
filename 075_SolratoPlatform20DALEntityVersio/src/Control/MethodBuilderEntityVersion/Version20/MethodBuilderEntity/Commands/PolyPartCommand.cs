/*
 * Serializable part of a poly command in this version: it names its injection part, records the
 * planned number of parts, and overrides the base's solution, concentration, dilution, molecular
 * weight, contact, predip and flow rate flag members with stored auto-properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    [DataContract]
    public class PolyPartCommand : BaseCommand
    {
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        [DataMember]
        public string InjectionPartName { get; set; }

        [DataMember]
        public int NumberOfInjectionParts { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Only the flag is overridden; FlowRate itself stays the base auto-property.
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Explicit parameterless constructor; it sets nothing, so every member starts at its
        /// default.
        /// </summary>
        public PolyPartCommand() {}
    }
}
