/*
 * Merges the rows of a table model into one set of shared choices. For each field, the option list
 * is the distinct union of that field's values over all rows, and the selection is the common
 * value when every row agrees, otherwise null. The constructor fills everything once from
 * _tableModel, so later row changes show only if an initializer is run again. The fit lists are
 * fixed strings, and the control lists are reordered so that Conc0 and None entries come last.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Common.Resources.Styles;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl
{
	public class AdjustmentForControlTableSelectionModel
	{
		readonly AdjustmentForControlTableModel _tableModel;

        List<string> _reportPointList;
	    public IEnumerable<string> ReportPointList
	    {
			get { return _reportPointList; }
	    }
		public string SelectedReportPoint { get; set; }

        List<ListItemControlType> _positiveControlList;
	    public IEnumerable<ListItemControlType> PositiveControlList
        {
			get { return _positiveControlList; }
		}
        public ListItemControlType SelectedPositiveControl { get; set; }

        List<string> _positiveFitList;
	    public IEnumerable<string> PositiveFitList
	    {
			get { return _positiveFitList; }
		}
        public FitType? SelectedPositiveFit { get; set; }

        List<ListItemControlType> _negativeControlList;
        public IEnumerable<ListItemControlType> NegativeControlList
        {
			get { return _negativeControlList; }
		}
	    public ListItemControlType SelectedNegativeControl { get; set; }

        List<string> _negativeFitList;
	    public IEnumerable<string> NegativeFitList
	    {
			get { return _negativeFitList; }
		}
        public FitType? SelectedNegativeFit { get; set; }

		public AdjustmentForControlTableSelectionModel(AdjustmentForControlTableModel tableModel)
		{
			_tableModel = tableModel;

			InitializeReportPointList();
			InitializeSelectedReportPoint();

			InitializePositiveControlList();
			InitializeSelectedPositiveControl();
			InitializePositiveFitList();
			InitializeSelectedPositiveFit();

			InitializeNegativeControlList();
			InitializeSelectedNegativeControl();
			InitializeNegativeFitList();
			InitializeSelectedNegativeFit();
		}

		/// <summary>
		/// Takes the distinct report points from all rows in ascending string order.
		/// </summary>
		void InitializeReportPointList()
		{
			var list =
				from item in _tableModel.Items
        	        .SelectMany(i => i.ReportPointList)
        	        .Distinct()
				orderby item
				select item;
			_reportPointList = list.ToList();
		}
		/// <summary>
		/// Example: rows selecting "A" and "A" give "A", rows selecting "A" and "B" give null, and
		/// a table with no rows also gives null because the list is empty.
		/// </summary>
		void InitializeSelectedReportPoint()
		{
			var list =
				(from item in _tableModel.Items
				 select item.SelectedReportPoint).Distinct().ToList();

			SelectedReportPoint = list.Count == 1 ? list[0] : null;
		}

		/// <summary>
		/// This initializer is public, so callers can rebuild the positive control list from the
		/// current rows. It does not update SelectedPositiveControl.
		/// </summary>
		public void InitializePositiveControlList()
		{
			var list =
				(from item in _tableModel.Items.SelectMany(i => i.PositiveControlList).Distinct()
				 select item).ToList();
			MoveConc0AndNoneLast(list);
			_positiveControlList = list;
		}
		void InitializeSelectedPositiveControl()
		{
			var list =
				(from item in _tableModel.Items
				 select item.SelectedPositiveControl).Distinct().ToList();

			SelectedPositiveControl = list.Count == 1 ? list[0] : null;
		}
		void InitializePositiveFitList()
		{
			// The fit options do not depend on the rows; they are the same three strings for every
			// table.
			_positiveFitList = new List<string> { "Linear", "Polynomial", "N/A" };
		}
		void InitializeSelectedPositiveFit()
		{
			var list =
				(from item in _tableModel.Items
				 select item.SelectedPositiveFit).Distinct().ToList();

			// A single distinct value that is itself null also gives null.
			SelectedPositiveFit = list.Count == 1 ? list[0] : null;
		}

		void InitializeNegativeControlList()
		{
			var list =
				(from item in _tableModel.Items.SelectMany(i => i.NegativeControlList).Distinct()
				 select item).ToList();
			MoveConc0AndNoneLast(list);
			_negativeControlList = list;
		}
		void InitializeSelectedNegativeControl()
		{
			var list =
				(from item in _tableModel.Items
				 select item.SelectedNegativeControl).Distinct().ToList();

			SelectedNegativeControl = list.Count == 1 ? list[0] : null;
		}
		void InitializeNegativeFitList()
		{
			_negativeFitList = new List<string> { "Linear", "Polynomial", "N/A" };
		}
		void InitializeSelectedNegativeFit()
		{
			var list =
				(from item in _tableModel.Items
				 select item.SelectedNegativeFit).Distinct().ToList();

			SelectedNegativeFit = list.Count == 1 ? list[0] : null;
		}

        /// <summary>
        /// Moves every Conc0 entry to the end, keeping their relative order, and then moves the
        /// first None entry after them. Example: [None, A, Conc0x, B] becomes [None, A, B, Conc0x]
        /// and then [A, B, Conc0x, None].
        /// </summary>
        static void MoveConc0AndNoneLast(ICollection<ListItemControlType> list)
        {
            //Move all conc 0 to the end of the list
            foreach (var conc0 in list.Where(i => i.ControlType == ReportPointControlType.Conc0).ToList())
            {
                if (list.Remove(conc0))
                {
                    list.Add(conc0);
                }
            }

            //Move the (single) 'None' to the end of the list
            var none = list.FirstOrDefault(i => i.ControlType == ReportPointControlType.None);
            // Add runs only when Remove found the item, so nothing is appended when no None entry
            // is present.
            if (list.Remove(none))
            {
                list.Add(none);
            }
        }
    }
}
