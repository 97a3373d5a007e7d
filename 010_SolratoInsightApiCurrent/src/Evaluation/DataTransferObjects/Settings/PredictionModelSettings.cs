/*
 * Identifies a prediction model by a name and a version, both held as strings.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class PredictionModelSettings
  {
    public string PredictionModelName { get; set; }

    public string PredictionModelVersion { get; set; }
  }
}
