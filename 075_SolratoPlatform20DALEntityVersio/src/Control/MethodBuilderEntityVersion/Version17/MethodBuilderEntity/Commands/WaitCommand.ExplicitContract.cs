/*
 * Sealed contract for the wait command that serializes the overridden wait-time variable flag and
 * its own IsFlowRateEnabled flag, which is a new property rather than an override.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"WaitCommand")]
    public sealed class WaitCommand : BaseCommand
    {
        #region Overrides

        [DataMember(IsRequired = false)]
        public override bool IsWaitTimeVariable { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsFlowRateEnabled { get; set; }

        #endregion Overrides
    }
}
