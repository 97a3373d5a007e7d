/*
 * Describes one part of a multi-part injection. It records which part it is, an optional part name
 * and the total part count. It also carries solution, concentration, dilution flag, molecular
 * weight, contact time and flow rate flag settings, plus the predip switch, and unlike the dual
 * part command it is open for subclassing.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands
{
    [DataContract]
    public class PolyPartCommand : BaseCommand
    {
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        [DataMember]
        public string InjectionPartName { get; set; }

        /// <summary>
        /// Repeats the part count held by the poly command, so each serialized part carries the
        /// total on its own.
        /// </summary>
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

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }
}
