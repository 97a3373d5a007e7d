/*
 * Adds nothing to CycleTemplate and only gives immobilization templates their own type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization
{
  public class ImmobilizationCycleTemplate : CycleTemplate
  {
  }
}
