/*
 * Records which panels of the concentration item's view are visible and whether excluded data and
 * curve markers are shown. There are eight independent flags, and each starts out false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
  public class ConcentrationGuiStateEntity
  {
    public bool IsSettingsVisible { get; set; }
    public bool IsThumbnailsVisible { get; set; }
    public bool IsParametersVisible { get; set; }
    public bool IsPlotsVisible { get; set; }
    public bool IsSensorgramsVisible { get; set; }
    public bool IsTableVisible { get; set; }
    public bool IsExcludedDataShown { get; set; }
    public bool IsCurveMarkersShown { get; set; }
  }
}
