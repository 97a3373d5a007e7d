/*
 * Maps page numbers to footer text: each footer applies from its start page until an entry with a
 * later start page takes over.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export.PdfExport
{
  internal class ItemSpecificFooterTable
  {
    private readonly List<Tuple<int, string>> _footerStartPaged = new List<Tuple<int, string>>();

    /// <summary>
    /// Scans in insertion order and keeps the last entry starting at or before page, so entries
    /// must be added by ascending start page. With (1,"A") and (5,"B"), page 3 gives "A", page 7
    /// gives "B", and page 0 gives an empty string.
    /// </summary>
    public string FooterOnPage(int page)
    {
      string returnValue = "";

      foreach (Tuple<int, string> t in _footerStartPaged)
      {
        if (t.Item1 <= page)
        {
          returnValue = t.Item2;
          continue;
        }

        return returnValue;
      }

      return returnValue;
    }

    public void ItemFooter(int fromPage, string footerText)
    {
      _footerStartPaged.Add(new Tuple<int, string>(fromPage, footerText));
    }
  }
}
