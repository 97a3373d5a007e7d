/*
 * Data contract for the version 17 regeneration command, sealed and derived from BaseCommand. Its
 * overrides serialize predip use, solution name and flag, contact time and flag, flow rate and
 * flag, and a high-viscosity flag; unlike the injection commands here it carries no concentration
 * or molecular weight.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"RegenerationCommand")]
    public sealed class RegenerationCommand : BaseCommand
    {
        #region Overrides

        [DataMember(IsRequired = false)]
        public override bool UsePredipPosition { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember(IsRequired = false)]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsHighViscosity { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember(IsRequired = false)]
        public override bool IsFlowRateVariable { get; set; }

        #endregion Overrides
    }
}
