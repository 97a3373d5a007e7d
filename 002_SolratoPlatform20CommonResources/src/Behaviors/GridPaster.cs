using System;
using System.Drawing;
using System.Linq;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// This class implements the basic functionality to paste pasteData onto a target object
/// It requires us to hand it an IPasteTarget from which we can fetch the selection.
/// </summary>
public class GridPaster
{
  private readonly IPasteTarget _pasteTarget;

  public GridPaster(IPasteTarget pasteTarget)
  {
    _pasteTarget = pasteTarget;
  }

  /// <summary>
  /// Paste given pasteData onto the IPasteTarget provided in the constructor.
  /// </summary>
  /// <param name="data">data to copy</param>
  public void Paste(PasteData data)
  {
    Rectangle selectionArea = _pasteTarget.SelectedArea();
    // A single-column selection takes the whole clipboard width; a wider selection caps the width
    // at the smaller of the two.
    int width = selectionArea.Width == 1 ? data.Width : Math.Min(selectionArea.Width, data.Width);
    // A taller selection repeats clipboard rows cyclically via the modulo below; for example, 2
    // clipboard rows into 5 selected rows gives rows 0,1,0,1,0.
    int height = selectionArea.Height == 1 ? data.Height : selectionArea.Height;

    for (int dx = 0; dx < width; ++dx)
    {
      for (int dy = 0; dy < height; ++dy)
      {
        // data.Height is never zero after parsing, because Split always yields at least one row.
        _pasteTarget.Paste(data[dy % data.Height, dx], dx + selectionArea.X, dy + selectionArea.Y);
      }
    }
  }

  /// <summary>
  /// Parse the text into a string array, which can be returned.
  /// To use this method, you need to give him the data in the format provided by the clipboard.
  /// </summary>
  /// <param name="data">Data to parse.</param>
  /// <returns>Pasted data</returns>
  public static PasteData GetPasteData(string data)
  {
    return new PasteData(ExtractDataFromClipboard(data));
  }

  /// <summary>
  /// Extract the clipboard into rows and columns.
  /// </summary>
  /// <param name="clipboardData">This is simple clipboard data.</param>
  /// <returns>Two dimensional array with the same structure as the clipboard.</returns>
  private static string[][] ExtractDataFromClipboard(string clipboardData)
  {
    // Trimming outer newlines drops the trailing line break that spreadsheets append, which would
    // otherwise add an empty row.
    return clipboardData.Trim('\n').Split('\n').Select(SplitIntoStrings).ToArray();
  }

  /// <summary>
  /// Split clipboard rows into cells. Strips \r inserted by Excel, if present.
  /// </summary>
  /// <param name="row">Column to be parsed.</param>
  /// <returns>Array of strings. One entry per cell on the column.</returns>
  private static string[] SplitIntoStrings(string row)
  {
    // Only one trailing \r is removed, which handles \r\n line endings.
    return row.Split('\t').Select(cell =>
      cell.Length > 0 && cell[cell.Length - 1] == '\r' ? cell.Substring(0, cell.Length - 1) : cell).ToArray();
  }
}
