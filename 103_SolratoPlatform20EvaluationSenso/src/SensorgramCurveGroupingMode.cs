/*
 * Lists the ways sensorgram curves can be grouped, as stored in a template's GroupingMode.
 */
namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models
{
  public enum SensorgramCurveGroupingMode
  {
    Channel,

    Cycle,

    None,

    Custom
  }
}
