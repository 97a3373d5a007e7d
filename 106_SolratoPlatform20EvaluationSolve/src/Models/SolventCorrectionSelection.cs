/*
 * Keeps the current selection as a list of objects. SelectionChanged is raised only on a real
 * change: clearing a non-empty list, replacing it with a different sequence, or removing an item
 * that is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
	internal class SolventCorrectionSelection : ISelectionModel
	{
		private List<object> _selected = new List<object>();

		public event EventHandler SelectionChanged;

		/// <summary>
		/// Returns a copy, so callers can't change the stored selection behind the event.
		/// </summary>
		internal List<object> Selected => new List<object>(_selected);

		public bool IsAnythingSelected => _selected.Any();

		public void DeselectAll()
		{
			if (!_selected.Any())
				return;
			_selected.Clear();

			OnSelectionChanged();
		}

		public void SetSelected(IEnumerable<object> newSelection)
		{
			var enumerable = newSelection.ToList();
			// SequenceEqual is order-sensitive, so the same items in a different order count as a
			// change and raise the event.
			if (enumerable.SequenceEqual(_selected))
				return;

			// The materialized list is stored, so later changes to the caller's source enumerable
			// do not affect the selection.
			_selected = enumerable;

			OnSelectionChanged();
		}

		public bool IsSelected(object item) => _selected.Contains(item);

		public void DeselectCurve(SolventCorrectionDataPoint point)
		{
			if (_selected.Remove(point))
				OnSelectionChanged();
		}

		protected virtual void OnSelectionChanged()
		{
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
