/*
 * Abstract base for a table column's headings and cell values. Subclasses supply the two heading
 * texts, the numeric flag and the per-row value, and the base derives Name and ToolTip from the
 * headings.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public abstract class TableColumnViewModel : PropertyChangedNotifier
    {
        public abstract string MajorHeadingText { get; }

        public abstract string MinorHeadingText { get; }

        public abstract bool IsNumeric { get; }

        public abstract object ValueFor(object row);

        public virtual bool IsMajorHeadingVisible
        {
            get { return true; }
        }

        public virtual string ToolTip
        {
            get { return Name; }
        }

        public virtual string Name
        {
            // When both headings are present, the result is the major heading plus the minor
            // heading with its first letter lowercased. Otherwise it is whichever heading is not
            // blank, or empty; for example, "Cycle" and "Flow rate" become "Cycle flow rate".
            get
            {
                if (!string.IsNullOrWhiteSpace(MajorHeadingText))
                {
                    return MajorHeadingText + (string.IsNullOrWhiteSpace(MinorHeadingText) ? string.Empty : " " + MinorHeadingTextWithoutCaption);
                }
                if (!string.IsNullOrWhiteSpace(MinorHeadingText))
                {
                    return MinorHeadingText;
                }

                return string.Empty;
            }
        }

        private string MinorHeadingTextWithoutCaption
        {
            get
            {
                var headingText = MinorHeadingText;
                if (string.IsNullOrEmpty(headingText)) return headingText;
                // Only the first character is lowercased, using the current culture, and the rest
                // is kept as is. Null or empty text is returned unchanged.
                var firstCharAndLowerStringToReplace = headingText[0].ToString().ToLower();
                headingText = headingText.Remove(0, 1);
                return headingText.Insert(0, firstCharAndLowerStringToReplace);
            }
        }
    }
}
