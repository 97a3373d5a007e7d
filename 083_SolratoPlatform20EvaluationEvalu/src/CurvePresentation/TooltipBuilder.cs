/*
 * Accumulates tooltip text in a StringBuilder, tracking whether any output has been written yet
 * and the current indent depth. Every line-producing call prefixes a newline except the first, so
 * the text never starts with one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation
{
  public class TooltipBuilder
  {
    private readonly StringBuilder _sb =new StringBuilder() ;
    private bool _firstLine = true;
    private int _indentLevel;

    public TooltipBuilder LineWithTitle(string title, string content) 
    {
      _sb.Append(NewLine());
      AddIndent();
      // Example: title 'Cycle\t' and content '3' at indent 1 give two spaces, then 'Cycle', a tab,
      // a space, another tab and '3'.
      _sb.Append( title).Append(" \t").Append(content);
      return this;
    }

    public TooltipBuilder GroupHeader(string header)
    {
      var newLine = NewLine();
      // Both appends reuse one NewLine result. A header written after other text therefore gets a
      // blank line above it, while a header written first gets none.
      _sb.Append(newLine).Append(newLine);
      AddIndent();
      _sb.Append(header);
      return this;
    }

    public TooltipBuilder EmptyLine()
    {
      _sb.Append(NewLine());
      return this;
    }

    public TooltipBuilder ListToLines(IEnumerable<string> list)
    {
      foreach (var item in list)
      {
        Line(item);
      }
      return this;
    }

    public TooltipBuilder Line(string value)
    {
      _sb.Append(NewLine());
      AddIndent();
      _sb.Append(value);
      return this;
    }

    private void AddIndent()
    {
      // Each level adds two spaces; a level of zero or below adds none.
      for (var i = 0; i < _indentLevel; i++)
      {
        _sb.Append("  ");
      }
    }

    public void Indent()
    {
      _indentLevel++;
    }

    public void ReverseIndent()
    {
      _indentLevel--;
    }

    private string NewLine()
    {
      if (_firstLine)
      {
        _firstLine = false;
        return "";
      }
      return Environment.NewLine;
    }

    public string Build()
    {
      return _sb.ToString();
    }
  }
}
