using System.Collections;

using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces
{
    /// <summary>
    /// Implements IComparer only so the view treats the column as sortable; the actual row ordering
    /// comes from the model column.
    /// </summary>
    public class CurveAnalysisTableColumnBaseViewModel : PropertyChangedNotifier, IDynamicColumnViewModel, IComparer
    {
        public CurveAnalysisTableColumnBaseViewModel(
            ICurveAnalysisColumn column,
            string majorHeadingText)
            : this(column, majorHeadingText, null)
        {
        }

        public CurveAnalysisTableColumnBaseViewModel(
            ICurveAnalysisColumn column,
            string majorHeadingText,
            string minorHeadingText)
        {
            Column = column;

            MajorHeadingText = majorHeadingText;
            MinorHeadingText = minorHeadingText;
            ToolTip = null;
        }

        public string MajorHeadingText { get; }

        public bool IsMajorHeadingVisible => true;

        public string MinorHeadingText { get; }

        public string ToolTip { get; }

        public ICurveAnalysisColumn Column { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// With no minor heading the name ends in a trailing space, for example "EC50 ".
        /// </summary>
        public string Name => MajorHeadingText + " " + MinorHeadingText;

        public virtual int Compare(object x, object y)
        {
            // To sort the columns the view needs a type which implements IComparer
            // but the sorter always uses the comparer from model columns
            // this CurveAnalysisTableColumnBaseViewModel has more knowledge about the business model
            // to do the ordering by comparing two rows from the model.
            // This method is not called by the view, therefore it can be empty.
            return 0;
        }
    }
}
