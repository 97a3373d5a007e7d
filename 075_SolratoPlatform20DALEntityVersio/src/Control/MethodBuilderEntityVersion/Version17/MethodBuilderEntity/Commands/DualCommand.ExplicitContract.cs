/*
 * Data contract for the version 17 dual command, sealed and derived from BaseCommand. Each
 * override redeclares a base property with its own storage and a DataMember attribute, serializing
 * solution name, flow rate and contact time with their variable flags, the concentration and
 * molecular-weight flags, and predip use.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"DualCommand")]
    public sealed class DualCommand : BaseCommand
    {
        #region Overrides

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsFlowRateVariable { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Concentration and MolecularWeight are new nullable members of this class rather than
        /// overrides; each stays null when missing from the data.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double? Concentration { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember(IsRequired = false)]
        public double? MolecularWeight { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember(IsRequired = false)]
        public override int ContactTime { get; set; }

        [DataMember(IsRequired = false)]
        public override bool UsePredipPosition { get; set; }

        #endregion Overrides

    }
}
