/*
 * Wraps one result-table column for a data grid, turning each row's raw value into display text
 * and building a formula tooltip when the column is a FormulaColumn. Row values go through
 * Column.GetValue and then ValueFormatter, using the content type the column reports for that row.
 * The check-box filter is created lazily by SetupSearchCriteria, so FilterApplied subscriptions
 * only take effect after that call. Equality and hashing depend only on the wrapped column, and
 * CopyFilterContextTo lets two instances share one filter.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DataGridFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
    public class ResultTableColumnViewModel : PropertyChangedNotifier, IFilterColumn
    {
        private FilterCheckBoxViewModel _filterContext = null;

        /// <summary>
        /// Handlers added while no filter context exists are silently dropped, not kept for later,
        /// so call SetupSearchCriteria before subscribing.
        /// </summary>
        public event FilterCheckBoxViewModel.FilterEventHandler FilterApplied
        {
            add
            {
                if (_filterContext != null)
                    _filterContext.OnFilterApplied += value;
            }
            remove
            {
                if (_filterContext != null)
                    _filterContext.OnFilterApplied -= value;
            }
        }

        public string Name { get; }
        public string MinorHeadingText
        {
            get { return Name; }
        }
        public string MajorHeadingText { get; set; }
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Binding from view.")]
        public bool IsMajorHeadingVisible
        {
            get { return true; }
        }
        public string ToolTip { get; set; }
        public string Description { get; private set; }
        public IResultTableColumn Column { get; }

        public static List<object> Items
        {
            get
            {
                return null;
            }
        }

        public ResultTableColumnViewModel(string name, string description, IResultTableColumn column)
        {
            Name = name;
            Description = description;
            Column = column;
            // The tooltip is computed once here and is not refreshed if the formula changes later.
            ToolTip = ColumnToolTip(column);
        }

        public object GetValue(SeriesModel row)
        {
            return ValueFormatter.Format(Column.GetValue(row), Column.ContentType(row));
        }

        public object GetCopyToClipboardValue(SeriesModel row)
        {
            return GetValue(row);
        }

        public bool IsNumeric(SeriesModel row)
        {
            // Every content type other than Text counts as numeric, decided per row.
            return Column.ContentType(row) != ValueFormatType.Text;
        }

        public override string ToString()
        {
            return this.Name;
        }

        private static string ColumnToolTip(IResultTableColumn column)
        {
            var formulaColumn = column as FormulaColumn;
            if (formulaColumn != null)
                return FormulaToolTip(formulaColumn);

            return string.Empty;
        }

        private static string FormulaToolTip(FormulaColumn formulaColumn)
        {
            // For formula "a*b" with variables a and b, the result is "Formula: a*b\na\nb\n", one
            // variable name per line.
            string formulaToolTip = "Formula: " + formulaColumn.Formula + "\n";

            formulaToolTip = formulaColumn.FormulaVariableNames.Aggregate(formulaToolTip,
                (current, formulaVariableName) => current + (formulaVariableName + "\n"));

            return formulaToolTip;
        }

        public IFilterContext FilterContext
        {
            get { return _filterContext; }
        }

        public void SetupSearchCriteria(List<ISearchCriteria> searchCriteria)
        {
            // Later calls replace the criteria on the existing instance, so handlers already
            // attached to FilterApplied stay attached.
            if (_filterContext == null)
                _filterContext = new FilterCheckBoxViewModel(searchCriteria, true);
            else
                _filterContext.Criteria = searchCriteria;
        }

        /// <summary>
        /// Yields an empty sequence, not null, when no filter has been set up.
        /// </summary>
        public IEnumerable<string> SelectedSearchCriteriaIds => _filterContext?.Criteria.Where(c => c.IsSelected).Select(c => c.Id) ?? Enumerable.Empty<string>();

        public void ResetFilter()
        {
            _filterContext?.ResetFilter();
        }

        /// <summary>
        /// Two view models that wrap the same column are equal even if their names or descriptions
        /// differ; GetHashCode uses the same column, so the two stay consistent.
        /// </summary>
        protected bool Equals(ResultTableColumnViewModel other)
        {
            return Equals(Column, other.Column);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires an exact runtime type match, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals((ResultTableColumnViewModel)obj);
        }

        public override int GetHashCode()
        {
            return Column == null ? 0 : Column.GetHashCode();
        }

        /// <summary>
        /// The static object.Equals returns true when both sides are null and false when only one
        /// is, and otherwise calls the override above.
        /// </summary>
        public static bool operator ==(ResultTableColumnViewModel left, ResultTableColumnViewModel right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ResultTableColumnViewModel left, ResultTableColumnViewModel right)
        {
            return !Equals(left, right);
        }

        public void CopyFilterContextTo(ResultTableColumnViewModel other)
        {
            // Both objects then hold the same filter instance, so criteria or reset changes made
            // through one show in the other.
            other._filterContext = _filterContext;
        }
    }
}
