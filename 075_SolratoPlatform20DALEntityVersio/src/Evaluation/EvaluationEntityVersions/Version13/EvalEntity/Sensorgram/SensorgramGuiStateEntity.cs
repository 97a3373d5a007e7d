namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram
{
  /// <summary>
  /// UI state of the sensorgram evaluation item .
  /// </summary>
  public class SensorgramGuiStateEntity
  {
    /// <summary>
    /// True if the thumbnails are visible, false otherwise.
    /// </summary>
    public bool IsThumbnailsVisible { get; set; }

    /// <summary>
    /// True if the sensorgrams are visible, false otherwise.
    /// </summary>
    public bool IsSensorgramsVisible { get; set; }

    /// <summary>
    /// True if the table is visible, false otherwise.
    /// </summary>
    public bool IsTableVisible { get; set; }

    /// <summary>
    /// True if the settings are visible, false otherwise.
    /// </summary>
    public bool IsSettingsVisible { get; set; }

    /// <summary>
    /// True if the ranges removed are shown, false otherwise.
    /// </summary>
    public bool IsExcludedDataShown { get; set; }

    /// <summary>
    /// True if the marker is shown, false otherwise.
    /// </summary>
    public bool IsCurveMarkersShown { get; set; }
  }
}
