/*
 * Converts whole points to EMUs at 12700 per point, e.g. 2 → 25400.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
    internal static class EmuConverter
    {
      private const int EmusPerPoint = 12700;

      public static int AsEmus(this int v)
      {
        return v * EmusPerPoint;
      }
    }
}
