/*
 * Line dash patterns for drawing curves.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
    public enum DashStyles
    {
        Solid,
        Dash,
        DashDot
    }
}
