/*
 * Data contract for the version 17 capture command, sealed and derived from BaseCommand. Its
 * overrides bring the solution name and flag, contact time and flag, concentration and
 * molecular-weight flags, predip use, and flow rate and flag into the serialized form.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"CaptureCommand")]
    public sealed class CaptureCommand : BaseCommand
    {
        #region Overrides

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }
        [DataMember(IsRequired = false)]
        public override string SolutionName { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember(IsRequired = false)]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember(IsRequired = false)]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Declared here rather than inherited; nullable, so the value stays null when the data has
        /// none, and likewise for MolecularWeight below.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double? Concentration { get; set; }

        [DataMember(IsRequired = false)]
        public double? MolecularWeight { get; set; }

        [DataMember(IsRequired = false)]
        public override bool UsePredipPosition { get; set; }

        [DataMember(IsRequired = false)]
        public override int FlowRate { get; set; }
        [DataMember(IsRequired = false)]
        public override bool IsFlowRateVariable { get; set; }
        #endregion Overrides
    }
}
