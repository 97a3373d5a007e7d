/*
 * Where to look for a blank: preceding, following, nearest, or median of nearest.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
    public enum BlankDefinitionSearchScope
    {
        Preceding,
        Following,
        Nearest,
        MedianOfNearest
    }
}
