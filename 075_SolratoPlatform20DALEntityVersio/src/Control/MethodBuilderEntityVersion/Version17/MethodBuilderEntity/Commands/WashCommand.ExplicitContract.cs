/*
 * Sealed contract for the wash command; of BaseCommand's properties it overrides only the solution
 * name and its variable flag, putting both into the serialized form.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"WashCommand")]
    public sealed class WashCommand : BaseCommand
    {
        #region Overrides

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }

        #endregion Overrides
    }
}
