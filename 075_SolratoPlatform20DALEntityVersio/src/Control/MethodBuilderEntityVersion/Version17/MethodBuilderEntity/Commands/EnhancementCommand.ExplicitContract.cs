/*
 * Data contract for the version 17 enhancement command, sealed and derived from BaseCommand. Each
 * override is redeclared with a DataMember attribute, so solution name, flow rate and contact time
 * with their variable flags, the concentration and molecular-weight flags and predip use enter the
 * serialized form.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"EnhancementCommand")]
    public sealed class EnhancementCommand : BaseCommand
    {
         #region Overrides

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember(IsRequired = false)]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsConcentrationVariable { get; set; }
        [DataMember(IsRequired = false)]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// These two nullable values are declared here, not overridden, and remain null when the
        /// data carries no value for them.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double? Concentration { get; set; }
        [DataMember(IsRequired = false)]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember(IsRequired = false)]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember(IsRequired = false)]
        public override bool UsePredipPosition { get; set; }

        #endregion Overrides
    }
}
