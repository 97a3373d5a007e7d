using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.ChartSettings
{
  /// <summary>
  /// Chart display options; the defaults are set in the constructor.
  /// </summary>
  public class ChartSettingsEntity
  {
    /// <summary>
    /// The legend placement location for the chart
    /// </summary>
    public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }

    #region reference line
    /// <summary>
    /// Indicates wether user has chosen to show the reference curve
    /// </summary>
    public bool IsReferenceLineShown { get; set; }

    /// <summary>
    /// Curve number to draw the reference line against
    /// </summary>
    public int ReferenceLineCurveNumber { get; set; }

    /// <summary>
    /// X value to draw the reference line at
    /// </summary>
    public double ReferenceLineXValue { get; set; }
    #endregion

    #region grid lines

    /// <summary>
    /// Boolean which contains the value for showing or hiding the X major gridlines in the case of curve.
    /// </summary>
    public bool IsMajorXGridLinesShown { get; set; }

    /// <summary>
    /// Boolean which contains the value for showing or hiding the X minor gridlines in the case of curve.
    /// </summary>
    public bool IsMinorXGridLinesShown { get; set; }

    /// <summary>
    /// Boolean which contains the value for showing or hiding the Y major gridlines in the case of curve.
    /// </summary>
    public bool IsMajorYGridLinesShown { get; set; }

    /// <summary>
    /// Boolean which contains the value for showing or hiding the Y minor gridlines in the case of curve.
    /// </summary>
    public bool IsMinorYGridLinesShown { get; set; }
    #endregion

    #region scale
    /// <summary>
    /// Boolean which indicates whether the X axis is scaled automatically.
    /// </summary>
    public bool IsXAutoScale { get; set; }

    /// <summary>
    /// Boolean which indicates whether the Y axis is scaled automatically.
    /// </summary>
    public bool IsYAutoScale { get; set; }

    /// <summary>
    /// Gets or sets x-axis logarithmic.
    /// </summary>
    public bool IsXLogarithmic { get; set; }

    /// <summary>
    /// Gets or sets y-axis logarithmic.
    /// </summary>
    public bool IsYLogarithmic { get; set; }

    /// <summary>
    /// The four scale limits are kept whatever the auto-scale flags are; nothing here checks that
    /// the minimum is below the maximum.
    /// </summary>
    public float MinXScale { get; set; }

    public float MaxXScale { get; set; }

    public float MinYScale { get; set; }

    public float MaxYScale { get; set; }
    #endregion

    /// <summary>
    /// The mark collection by color chain is represented by the color name
    /// </summary>
    public string SelectedColorByName { get; set; }

    /// <summary>
    /// default constructor
    /// </summary>
    public ChartSettingsEntity()
    {
      // Y auto scale is also set again below, so removing one of the two assignments changes
      // nothing.
      IsYAutoScale = true;
      IsMajorXGridLinesShown = false;
      IsMinorXGridLinesShown = false;
      IsMajorYGridLinesShown = false;
      IsMinorYGridLinesShown = false;
      IsXAutoScale = true;
      IsYAutoScale = true;
      // The legend starts hidden, and both axes start auto-scaled with every grid line off.
      LegendPlacementLocation = LegendPlacementLocationEnumDal.Hidden;
    }

  }
}
