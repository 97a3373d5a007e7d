/*
 * Writes a fitted model as JSON to a file named after the group key, inside a shared folder under
 * the system temp directory, and overwrites any earlier file for the same key.
 */
using System.IO;
using System.Linq;
using Solrato.BelbeZo.ModelFit;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit
{
  internal static class FitSerializer
  {
    public static void WriteToFile(ModelBase modelBase, string groupKey)
    {
      string tempPath = Path.GetTempPath();
      string path = Path.Combine(tempPath, "SolratoInsightFits");
      Directory.CreateDirectory(path);

      string fileBaseName = CleanFileName(groupKey + ".json");
      string filename = Path.Combine(path, fileBaseName);

      string text = ModelBaseSerializer.ToJson(modelBase.ToData());

      File.WriteAllText(filename, text);
    }

    private static string CleanFileName(string fileName)
    {
      // Each character that is invalid in file names becomes a space, so the key "a/b" gives the
      // file "a b.json"; two keys that differ only in such characters end up in the same file.
      return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), " "));
    }
  }
}
