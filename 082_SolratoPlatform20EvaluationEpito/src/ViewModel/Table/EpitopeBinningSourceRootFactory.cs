/*
 * Builds the column view models for the epitope binning column chooser. Create gives the six fixed
 * groups from the table model's column lists, and CreateFormulaColumnGroup gives the calculated
 * columns group from the current formula columns. CreateColumn is the single place where each
 * column view model is made, and it is also used when a calculated column is added later. Every
 * column receives the same unit and visibility provider.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    /// <summary>
    /// Helper class to create the column group list.
    /// </summary>
    public static class EpitopeBinningSourceRootFactory
    {
        public static IReadOnlyCollection<ColumnsGroupSourceViewModel> Create(EpitopeBinningTableModel model,
            string concentrationUnit, EpitopeBinningHeadingVisibilityProvider visibilityProvider) {


            // Groups appear in the list in the order written here. A group whose source list is
            // empty is still created.
            return new List<ColumnsGroupSourceViewModel>() {
                new ColumnsGroupSourceViewModel("General", model.GeneralColumns.Select(c => CreateColumn(c, concentrationUnit, visibilityProvider))),
                new ColumnsGroupSourceViewModel("Epitope binning", model.EpitopeBinningColumns.Select(c => CreateColumn(c, concentrationUnit, visibilityProvider))),
                new ColumnsGroupSourceViewModel("Injections variables", model.InjectColumns.Select(c => CreateColumn(c, concentrationUnit, visibilityProvider))),
                new ColumnsGroupSourceViewModel("Report points absolute", model.AbsoluteReportPointColumns.Select(c => CreateColumn(c, concentrationUnit, visibilityProvider))),
                new ColumnsGroupSourceViewModel("Report points relative", model.RelativeReportPointColumns.Select(c => CreateColumn(c, concentrationUnit, visibilityProvider))),
                new ColumnsGroupSourceViewModel("Report points slope", model.SlopeReportPointColumns.Select(c => CreateColumn(c, concentrationUnit, visibilityProvider))),
            };
        }

        public static EpitopeBinningColumnViewModel CreateColumn(CurveSourceColumnModel c, string concentrationUnit, EpitopeBinningHeadingVisibilityProvider visibilityProvider)
        {
            return new EpitopeBinningColumnViewModel(c, concentrationUnit, visibilityProvider);
        }

        public static ColumnsGroupSourceViewModel CreateFormulaColumnGroup(TableModelBase model, string concentrationUnit, EpitopeBinningHeadingVisibilityProvider visibilityProvider)
        {
            // Reads CurrentFormulaColumns at the time of the call. Formulas added afterwards go
            // through CreateColumn instead.
            return new ColumnsGroupSourceViewModel("Calculated columns", model.CurrentFormulaColumns.Select(c => CreateColumn(c, concentrationUnit, visibilityProvider)));
        }
    }
}
