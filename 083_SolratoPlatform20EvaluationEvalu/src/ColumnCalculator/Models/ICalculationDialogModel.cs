/*
 * Declares the model behind a formula calculation dialog. On top of the formula text from
 * IFormulaModel, it exposes the curve count, a unit, a sort-order description, inside-channel
 * calculation settings, row skipping, a formula check and an Update action.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public interface ICalculationDialogModel : IFormulaModel
    {
        int NoOfCurves { get; }
        bool CheckFormulaIsOk();
        String Unit { set; get; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method makes code clearer. Call may take some time.")]
        String GetSortOrderInfo();

        String CalculateInsideContent { get; }
        Boolean IsCalculateInsideChannelEnabled { get; }
        Boolean CalculateInsideChannel { get; set; }
        Boolean UseRowSkipping { get; }
        void Update();
    }
}
