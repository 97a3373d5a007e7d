/*
 * Turns a PresentationParagraph into a DrawingML paragraph. Its alignment becomes paragraph
 * properties, and each part becomes a run with its size, style flags, color, typeface and text.
 * End-of-paragraph run properties close the paragraph.
 */
using System.Drawing;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
  internal class ParagraphToOpenXml
  {
    internal Paragraph AsOpenXmlContent(PresentationParagraph presentationParagraph)
    {
      var paragraph = new Paragraph();
      paragraph.Append(new ParagraphProperties {Alignment = Convert(presentationParagraph.Alignment)});
      
      foreach (var run in presentationParagraph.Parts.Select(p => CreateRun(p)))
      {
        paragraph.Append(run);
      }
      // Formats the paragraph's end mark at 11 pt (1100 hundredths), regardless of the run sizes.
      paragraph.Append(new EndParagraphRunProperties { Language = "en-US", FontSize = 1100, Dirty = false });
      return paragraph;
    }
    
    private EnumValue<TextAlignmentTypeValues> Convert(TextAlign alignment)
    {
      switch (alignment)
      {
        case TextAlign.Center: return TextAlignmentTypeValues.Center;
        case TextAlign.Right: return TextAlignmentTypeValues.Right;
        // Any value other than Center or Right, Left included, maps to left alignment.
        default: return TextAlignmentTypeValues.Left;
      }
    }
    
    /// <summary>
    /// Builds the run's properties first and appends the text after them, in that order within the
    /// run.
    /// </summary>
    private Run CreateRun(ParagraphPart part)
    {
      var runProperties = new RunProperties
      {
        Language = "en-US", 
        FontSize = part.TextDescription.FontSize * 100, 
        Bold = part.TextDescription.Style == FontStyle.Bold, 
        Italic = part.TextDescription.Style == FontStyle.Italic,
        Strike = part.TextDescription.Style == FontStyle.Strikeout ?  TextStrikeValues.SingleStrike : TextStrikeValues.NoStrike,
        Kerning = 1200,
        Dirty = false
      };
      runProperties.Append(part.TextDescription.Color.AsSolidFill());
      runProperties.Append(new LatinFont {Typeface = part.TextDescription.TypeFace, PitchFamily = 34, CharacterSet = 0});
      var run = new Run();
      run.Append(runProperties);
      run.Append(new Text(part.Text));
      return run;
    }
  }
}
