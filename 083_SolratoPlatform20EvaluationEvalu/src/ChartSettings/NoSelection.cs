/*
 * A selection model that never holds a selection. Every query reports nothing selected, and both
 * mutating calls do nothing.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public class NoSelection: ISelectionModel
	{
	    public event System.EventHandler SelectionChanged;

	    public bool IsAnythingSelected => false;

	    public void DeselectAll()
        {
    	}

    	public void SetSelected( IEnumerable<object> newSelection )
    	{
    	}

        public bool IsSelected(object item)
        {
            return false;
        }

	    /// <summary>
	    /// Gives derived classes a way to raise SelectionChanged; nothing here calls it.
	    /// </summary>
	    protected virtual void OnSelectionChanged()
	    {
	        SelectionChanged?.Invoke(this, System.EventArgs.Empty);
	    }
	}
}
