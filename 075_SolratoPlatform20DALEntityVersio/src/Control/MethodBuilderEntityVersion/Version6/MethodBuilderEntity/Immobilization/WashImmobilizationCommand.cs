/*
 * Sealed immobilization wash command whose only own data member is an override of SolutionName.
 */
using System.Runtime.Serialization;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization
{
  [DataContract]
  public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
  {
    [DataMember]
    public override string SolutionName { get; set; }
  }
}
