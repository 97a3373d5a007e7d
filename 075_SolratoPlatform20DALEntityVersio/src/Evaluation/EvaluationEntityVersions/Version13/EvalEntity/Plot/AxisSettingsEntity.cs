namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
  /// <summary>
  /// Represents all axis settings.
  /// </summary>
  public class AxisSettingsEntity
  {
    /// <summary>
    /// A setting for the left axis.
    /// </summary>
    public AxisSettingEntity LeftAxis { get; set; }

    /// <summary>
    /// A setting for the right axis.
    /// A setting for the right axis is optional for some sensorgram types - or even useless.
    /// </summary>
    public AxisSettingEntity RightAxis { get; set; }

    /// <summary>
    /// A setting for the bottom axis.
    /// </summary>
    public AxisSettingEntity BottomAxis { get; set; }

    /// <summary>
    /// A setting for the ByChannel axis.
    /// </summary>
    public AxisSettingEntity ChByChAxis { get; set; }

    /// <summary>
    /// Select right y-axis when plotting the Y-Column, for charts with both y-axis.
    /// </summary>
    public bool PlotRightYAxisColumn { get; set; }
  }
}
