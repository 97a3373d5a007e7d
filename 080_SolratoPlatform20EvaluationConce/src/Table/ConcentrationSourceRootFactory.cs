/*
 * Builds the column picker's source groups for the concentration table, wrapping each column model
 * in a ConcentrationColumnViewModel that uses the same display names.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table
{
    static class ConcentrationSourceRootFactory
    {
        public static System.Collections.Generic.IReadOnlyCollection<ColumnsGroupSourceViewModel> Create(ConcentrationTableModel model, ICurvePointSourceDisplayNames displayNames)
        {
            // Always six groups in a fixed order and with fixed titles; a group whose column list
            // is empty is still created.
            return new System.Collections.Generic.List<ColumnsGroupSourceViewModel>
                   {
                       new ColumnsGroupSourceViewModel("General", model.GeneralColumns.Select(c => CreateColumn(c, displayNames))),
                       new ColumnsGroupSourceViewModel("Concentration", model.ConcentrationColumns.Select(c => CreateColumn(c, displayNames))),
                       new ColumnsGroupSourceViewModel("Injections variables", model.InjectColumns.Select(c => CreateColumn(c, displayNames))),
                       new ColumnsGroupSourceViewModel("Report points absolute", model.AbsoluteReportPointColumns.Select(c => CreateColumn(c, displayNames))),
                       new ColumnsGroupSourceViewModel("Report points relative", model.RelativeReportPointColumns.Select(c => CreateColumn(c, displayNames))),
                       new ColumnsGroupSourceViewModel("Report points slope", model.SlopeReportPointColumns.Select(c => CreateColumn(c, displayNames))),
                   };
        }

        public static ConcentrationColumnViewModel CreateColumn(CurveSourceColumnModel c, ICurvePointSourceDisplayNames displayNames)
        {
            return new ConcentrationColumnViewModel(c, displayNames);
        }

        public static ColumnsGroupSourceViewModel CreateFormulaColumnGroup(ConcentrationTableModel model, ICurvePointSourceDisplayNames displayNames)
        {
            // Formula columns are kept out of Create and built on their own, from whatever
            // CurrentFormulaColumns returns at call time.
            return new ColumnsGroupSourceViewModel("Calculated columns", model.CurrentFormulaColumns.Select(c => CreateColumn(c, displayNames)));
        }
    }
}
