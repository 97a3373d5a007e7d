/*
 * Tests the result-table column view model: its checkbox filter, its numeric check and its
 * equality. The filter test sets up search criteria, subscribes to FilterApplied, and then
 * replaces the criteria. It then opens the filter, clears one choice and applies it through the
 * context's commands, checking the event count and the ids reported before and after a reset. The
 * other tests need no filter.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components.DataGridFilter;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;
using Xunit;

namespace Solrato.Tests.KineticsAffinityPresentation
{
    public class KineticsAffinityPresentationTests
    {
        // ---- jobs ----

        [Fact]
        public void ResultTableFilter_ApplyingSelectionReportsSelectedIdsAndSurvivesNewCriteria()
        {
            var column = new ResultTableColumnViewModel("Classification", "", new GeneralResultColumn(GeneralColumn.SeriesName));
            // The first criteria are set up before subscribing, so the subscription below goes to
            // the context these criteria create.
            column.SetupSearchCriteria(Criteria("A", "B"));
            var applied = 0;
            column.FilterApplied += (s, e) => applied++;
            // New criteria keep the context, so the handler added above stays attached.
            column.SetupSearchCriteria(Criteria("A", "B", "C"));
            var context = (FilterCheckBoxViewModel)column.FilterContext;

            // The filter is opened before a choice changes, and FilterApplied is expected to fire
            // once, only when the filter is applied.
            context.OpenFilterCommand.Execute(null);
            context.FilterData.ChildrenList.Single(c => c.Value == "B").Selected = false;
            context.ApplyFilterCommand.Execute(null);

            Assert.Equal(1, applied);
            Assert.True(context.IsFilterApplied);
            // The ids follow the criteria order with the cleared B left out. The new C counts as
            // selected.
            Assert.Equal(new[] { "A", "C" }, column.SelectedSearchCriteriaIds);

            // ResetFilter brings every criterion back into the selected ids.
            column.ResetFilter();
            Assert.Equal(new[] { "A", "B", "C" }, column.SelectedSearchCriteriaIds);
        }

        // ---- rules ----

        [Theory]
        [InlineData(GeneralColumn.Run, true)] // numeric by content type, though not in the column's own numeric list
        [InlineData(GeneralColumn.Temperature, true)]
        [InlineData(GeneralColumn.SeriesName, false)]
        [InlineData(GeneralColumn.AcceptState, false)]
        public void ResultTableCell_IsNumericUnlessContentIsText(GeneralColumn type, bool expected)
        {
            var column = new ResultTableColumnViewModel("c", "", new GeneralResultColumn(type));

            // The result depends only on the wrapped column type, since no content is passed.
            Assert.Equal(expected, column.IsNumeric(null));
        }

        [Fact]
        public void ResultTableColumn_WithoutFilterHasNoSelectedIdsAndEqualsByColumn()
        {
            var a = new ResultTableColumnViewModel("a", "", new GeneralResultColumn(GeneralColumn.Channel));
            var b = new ResultTableColumnViewModel("b", "x", new GeneralResultColumn(GeneralColumn.Channel));

            // With no search criteria set up, the ids are an empty sequence rather than null.
            Assert.Empty(a.SelectedSearchCriteriaIds);
            // == compares the wrapped result columns, so a different header and second argument do
            // not matter. A different column type breaks equality.
            Assert.True(a == b);
            Assert.False(a == new ResultTableColumnViewModel("a", "", new GeneralResultColumn(GeneralColumn.Run)));
        }

        private static List<ISearchCriteria> Criteria(params string[] ids)
        {
            // Each criterion uses its id for both of the first two arguments and has no children.
            return ids.Select(id => (ISearchCriteria)new SearchCriteria(id, id, true, new List<ISearchCriteria>())).ToList();
        }
    }
}
