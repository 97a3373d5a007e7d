/*
 * A paragraph is an ordered list of text runs, each ParagraphPart pairing a string with its own
 * TextDescription, plus one horizontal alignment fixed at construction, Left by default. Parts
 * exposes the internal list as IEnumerable, and Append is the only way to add to it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    public class ParagraphPart
    {
        public string Text { get; }
        public TextDescription TextDescription { get; }

        public ParagraphPart(string text, TextDescription textDescription)
        {
            Text = text;
            TextDescription = textDescription;
        }
    }
    
    public class PresentationParagraph
    {
        private readonly List<ParagraphPart> parts = new List<ParagraphPart>();
        public IEnumerable<ParagraphPart> Parts => parts;
        public TextAlign Alignment { get; }

        public PresentationParagraph() : this(TextAlign.Left)
        {
        }
        
        public PresentationParagraph(TextAlign horizontalAlignment)
        {
            Alignment = horizontalAlignment;
        }

        /// <summary>
        /// Returns this same paragraph so runs chain: new PresentationParagraph().Append("a",
        /// bold).Append("b", plain) yields two parts in that order.
        /// </summary>
        public PresentationParagraph Append(string text, TextDescription textDescription)
        {
            parts.Add(new ParagraphPart(text, textDescription));
            return this;
        }
    }
}
