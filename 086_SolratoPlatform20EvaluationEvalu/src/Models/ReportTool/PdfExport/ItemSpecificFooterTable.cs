/*
 * Records which footer text applies from a given page onward and looks up the footer for any page.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PdfExport
{
  internal class ItemSpecificFooterTable
  {
    /// <summary>
    /// Returns the text of the last entry whose start page is at most page and stops at the first
    /// later entry, so entries must be added in ascending page order. For example, with (1,"A") and
    /// (4,"B"), page 3 gives "A", page 4 gives "B" and page 0 gives "".
    /// </summary>
    public string FooterOnPage(int page)
    {
      string footer = "";
      foreach (var f in _footerStartPaged)
      {
        if (f.Item1 > page)
          return footer;
        footer = f.Item2;
      }

      return footer;
    }

    public void ItemFooter(int fromPage, string footerText)
    {
      _footerStartPaged.Add(new Tuple<int, string>(fromPage, footerText));
    }

    private readonly List<Tuple<int, string>> _footerStartPaged = new List<Tuple<int, string>>();
  }
}
