/*
 * Builds fit-curve source keys by prefixing SourceKey: and a group or curve tag, so group key G1
 * becomes SourceKey:[GroupKey]=G1.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
  public static class FitCurveSourceKeyProvider
  {
    public const string SourceKeyToken = "SourceKey:";
    public const string CurveKeyToken = "[CurveKey]=";
    public const string GroupKeyToken = "[GroupKey]=";

    public static string CreateGroupSourceKeyForFitCurve(string groupKey)
      => SourceKeyToken + GroupKeyToken + groupKey;

    public static string CreateCurveSourceKeyForFitCurve(string curveKey)
      => SourceKeyToken + CurveKeyToken + curveKey;
  }
}
