/*
 * Combines the rows of a blank subtraction table into one shared selection. It holds all default
 * subtraction types, the union of every row's blanks, and the subtraction type and blank that all
 * rows have in common. The constructor fills these once from the table's current rows, and later
 * row changes are not reflected.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionTableSelectionModel
    {
        public IEnumerable<BlankSubtractionType> SubtractionTypesList => _subtractionTypesList;
        public BlankSubtractionType? SelectedSubtractionType { get; set; }
        public IEnumerable<ListItemControlType> BlanksList => _blanksList;
        public ListItemControlType SelectedBlank { get; set; }
        private List<BlankSubtractionType> _subtractionTypesList;
        private List<ListItemControlType> _blanksList;

        public BlankSubtractionTableSelectionModel(BlankSubtractionTableModel tableModel)
        {
            InitializeSubtractionTypesList();
            InitializeSelectedSubtractionType(tableModel);
            InitializeBlankList(tableModel);
            InitializeSelectedBlank(tableModel);
        }

        private void InitializeSubtractionTypesList()
        {
            _subtractionTypesList = BlankSubtractionTypes.ListOfAllDefaultTypes();
        }

        private void InitializeSelectedSubtractionType(BlankSubtractionTableModel tableModel)
        {
            var subtractionTypeCandidates = tableModel.Items.Select(i => i.SelectedSubtractionType).Distinct().ToList();
            // A value appears only when all rows agree; mixed values or an empty table leave it
            // null.
            SelectedSubtractionType = subtractionTypeCandidates.Count == 1 ? subtractionTypeCandidates[0] : null;
        }

        private void InitializeBlankList(BlankSubtractionTableModel tableModel)
        {
            // Blanks repeated across rows are merged by equality, and the union is sorted by
            // display text.
            _blanksList = tableModel.Items.SelectMany(i => i.BlanksList).Distinct().OrderBy(s => s.ToString()).ToList();
        }

        private void InitializeSelectedBlank(BlankSubtractionTableModel tableModel)
        {
            var blankCandidates = tableModel.Items.Select(i => i.SelectedBlank).Distinct().ToList();
            // If every row has a null blank, the single candidate is null, so the result is null
            // as well.
            SelectedBlank = blankCandidates.Count == 1 ? blankCandidates[0] : null;
        }
    }
}
