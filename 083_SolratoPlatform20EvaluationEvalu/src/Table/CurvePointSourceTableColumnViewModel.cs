/*
 * Presents one curve point source as a table column. The headings and tooltip are fetched from the
 * display-name provider on every read, and cell values come from the static display-value helper
 * applied to the row's curve. Calling UpdateHeadings raises change notifications for all
 * properties so bound headers read them again. Two columns are equal when they have the same
 * runtime type and equal point sources.
 */
using System.Windows.Documents;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class CurvePointSourceTableColumnViewModel : TableColumnViewModel
    {
        private readonly ICurvePointSourceDisplayNames _displayNames;

        public override string MajorHeadingText => FindMajorHeading();

        public override string MinorHeadingText => FindMinorHeading();

        public override string ToolTip => FindHeadingToolTip();

        public override bool IsNumeric => PointSource.IsNumeric;

        public ICurvePointSource PointSource { get; }

        public CurvePointSourceTableColumnViewModel(ICurvePointSource pointSource, ICurvePointSourceDisplayNames displayNames)
        {
            _displayNames = displayNames;
            PointSource = pointSource;
        }

        public override object ValueFor(object row)
        {
            // The row must be an ICurveModel; any other row type makes the cast throw
            // InvalidCastException.
            return CurvePointSourceDisplayValues.TableDisplayValue((ICurveModel)row, PointSource);
        }

        private string FindMajorHeading()
        {
            return _displayNames.FindMajorColumnHeading(PointSource);
        }

        private string FindMinorHeading()
        {
            return _displayNames.FindMinorColumnHeading(PointSource);
        }

        private string FindHeadingToolTip()
        {
            return _displayNames.FindColumnHeadingToolTip(PointSource);
        }

        public override string ToString()
        {
            return Name;
        }

        public void UpdateHeadings()
        {
            RaiseAllPropertiesChanged();
        }

        protected bool Equals(CurvePointSourceTableColumnViewModel other)
        {
            return Equals(PointSource, other.PointSource);
        }

        /// <summary>
        /// A reference match returns true at once. A subclass instance never equals a base
        /// instance, because exact runtime types are compared before the sources.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((CurvePointSourceTableColumnViewModel)obj);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
