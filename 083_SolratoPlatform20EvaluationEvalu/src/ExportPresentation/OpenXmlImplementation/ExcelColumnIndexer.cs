/*
 * Yields spreadsheet column letters in order (A–Z, then AA, AB…), with each next() call advancing
 * a per-instance counter.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
public class ExcelColumnIndexer
{
  private static readonly char[] letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
  private int index = 0;
  public string next()
  {
    return IndexToSTring(index++);
  }

  private string IndexToSTring(int index)
  {
    if (index < letters.Length)
    {
      return letters[index].ToString();
    }
    // Index 26 gives IndexToSTring(0) + letters[0] = "AA", 27 gives "AB" and 52 gives "BA".
    return IndexToSTring(index / letters.Length - 1) + letters[index % letters.Length];
  }
}
}
