/*
 * Stores a wash command's solution name and whether the solution is variable, overriding
 * BaseCommand so both are saved.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        #region Solution

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion
    }
}
