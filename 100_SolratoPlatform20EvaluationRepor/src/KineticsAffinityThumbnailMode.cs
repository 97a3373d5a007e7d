/*
 * Thumbnail choices for kinetics and affinity items: none, sensorgrams or plots.
 */
namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
  public enum KineticsAffinityThumbnailMode
  {
    None,
    Sensorgrams,
    Plots
  }
}
