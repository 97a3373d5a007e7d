/*
 * Describes one injection part: the InjectionPart and its name, the total part count, solution,
 * concentration, dilution flag, molecular weight, contact time, flow rate flag and predip flag. It
 * derives from BaseCommand, not PolyCommand. Its NumberOfInjectionParts is therefore a separate
 * value, and nothing shown keeps it equal to the one on PolyCommand.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract]
    public class PolyPartCommand : BaseCommand
    {
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        [DataMember]
        public string InjectionPartName { get; set; }

        /// <summary>
        /// An int, so data lacking this element loads as 0.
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
