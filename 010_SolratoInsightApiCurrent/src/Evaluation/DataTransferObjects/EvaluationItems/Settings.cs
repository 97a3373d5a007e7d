/*
 * Two display flags held by every evaluation item; both are false until set.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems
{
    public class Settings
    {
        public bool ShowExcludedData { get; set; }
        public bool ShowCurveMarkers { get; set; }
    }
}
