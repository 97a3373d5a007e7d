/*
 * Lists four blank subtraction modes; Nearest is the default, with value zero.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction
{
  public enum BlankSubtractionType
  {
    Nearest,
    AverageNearest,
    Preceding,
    Following,
  }
}
