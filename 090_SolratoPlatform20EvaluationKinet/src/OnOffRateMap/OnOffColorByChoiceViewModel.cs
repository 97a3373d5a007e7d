/*
 * Wraps one color-by column choice for the on/off rate map, built from a choices group that must
 * yield exactly one column. At construction it evaluates that column for every given series. It is
 * Visible only when more than one distinct value appears, so a column that would give every series
 * the same color is marked not visible. Equality and the hash code depend only on the underlying
 * column.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.PropertyChangedSupport;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
    using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

    public class OnOffColorByChoiceViewModel : PropertyChangedNotifier
    {
        internal OnOffColorByChoiceViewModel(
            ColumnChoicesGroup item,
            List<SeriesModel> models)
        {
            DisplayName = item.Name;
            // Single throws if the group creates no column or more than one.
            ColumnViewModel = item.CreateColumns().Single();
            // ValueFor works here because ColumnViewModel is assigned on the line above. Distinct
            // uses each value's own Equals. For example, values 10, 10, 20 give two distinct
            // values, so Visible is true; an empty series list gives none, so Visible is false.
            var distinctValues = models
                .Select(ValueFor)
                .Distinct();
            Visible = distinctValues.Count() > 1;
        }

        public string DisplayName { get; private set; }

        public bool Visible { get; private set; }

        public IResultTableColumn Column
        {
            get
            {
                return ColumnViewModel.Column;
            }
        }

        private ResultTableColumnViewModel ColumnViewModel { get; set; }

        public object ValueFor(SeriesModel seriesModel)
        {
            return ColumnViewModel.GetValue(seriesModel);
        }

        protected bool Equals(OnOffColorByChoiceViewModel other)
        {
            return System.Object.Equals(ColumnViewModel.Column, other.ColumnViewModel.Column);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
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

            return Equals((OnOffColorByChoiceViewModel)obj);
        }

        public override int GetHashCode()
        {
            // Hashes only the column, matching Equals, so instances built from the same column
            // collapse in hash-based collections.
            return ColumnViewModel.Column.GetHashCode();
        }
    }
}
