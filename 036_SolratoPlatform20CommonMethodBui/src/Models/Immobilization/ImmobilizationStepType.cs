/*
 * Names three kinds of immobilization step: default, contact time, aim-for.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
  public enum ImmobilizationStepType
  {
    Default,
    ContactTime,
    AimFor
  }
}
