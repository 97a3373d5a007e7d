/*
 * Kinetics blank subtraction: none, blanks in the same series, or other blanks.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public enum BlankSubtractionMode
    {
        NoSubtraction,
        UseBlanksWithinSameSeries,
        UseOtherBlanks
    }
}
