namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  public class DataModelFactorySettings
  {
    public bool SupportNonSensorgramCurves { get; }

    public bool SupportRunReportPoints { get; }

    // For now support non-sensorgram curves means support cycle metadata,
    // support run report points means no cycle metadata exist, so not support cycle metadata.
    public bool SupportCycleMetadata => SupportNonSensorgramCurves;

    /// <summary>
    /// SupportCycleMetadata follows SupportNonSensorgramCurves, so that one flag also switches
    /// cycle metadata on or off.
    /// </summary>
    public DataModelFactorySettings(bool supportNonSensorgramCurves, bool supportRunReportPoints)
    {
      SupportNonSensorgramCurves = supportNonSensorgramCurves;
      SupportRunReportPoints = supportRunReportPoints;
    }
  }
}
