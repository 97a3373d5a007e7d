/*
 * Chooses between pass-specific filtering and prioritization of well groups, or neither.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
  public enum WellGroupingPositioningBehavior
  {
    UsePassSpecificFilterAndPrio,
    NoFilteringNorPrioritizationIsDone
  }
}
