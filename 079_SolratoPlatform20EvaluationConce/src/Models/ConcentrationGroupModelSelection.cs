/*
 * Holds the ordered list of selected concentration thumbnail groups and raises SelectionChanged
 * after every change. SetSelected replaces the whole list, while Add and Remove change single
 * entries. IsSelected compares items by reference, Add does not check for duplicates, and Remove
 * raises the event even when the group was not in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models {
  public class ConcentrationGroupModelSelection : ISelectionModel {
    public event EventHandler SelectionChanged;

    public bool IsAnythingSelected {
      get { return _selectedGroups.Any(); }
    }

    /// <summary>
    /// Returns a new list built on each call, so callers get a snapshot that later changes do not
    /// affect.
    /// </summary>
    public IReadOnlyCollection<string> SelectedGroupKeys {
      get { return _selectedGroups.Select( g => g.GroupKey ).ToList(); }
    }

    private readonly List<ConcentrationThumbnailGroupModel> _selectedGroups =
      new List<ConcentrationThumbnailGroupModel>();

    public void DeselectAll() {
      _selectedGroups.Clear();
      OnSelectionChanged();
    }

    /// <summary>
    /// Every item must be a ConcentrationThumbnailGroupModel. A wrong type throws during AddRange,
    /// after the Clear has already run, and no event is raised.
    /// </summary>
    public void SetSelected( IEnumerable<object> newSelection ) {
      _selectedGroups.Clear();
      _selectedGroups.AddRange( newSelection.Cast<ConcentrationThumbnailGroupModel>() );
      OnSelectionChanged();
    }

    public bool IsSelected( object item ) {
      return _selectedGroups.Any( g => item == g );
    }

    public void Add( ConcentrationThumbnailGroupModel group ) {
      _selectedGroups.Add( group );
      OnSelectionChanged();
    }

    public void Remove( ConcentrationThumbnailGroupModel group ) {
      _selectedGroups.Remove( group );
      OnSelectionChanged();
    }

    /// <summary>
    /// Raised by DeselectAll, SetSelected, Add and Remove after they change the selection.
    /// </summary>
    protected virtual void OnSelectionChanged() {
      SelectionChanged?.Invoke( this, EventArgs.Empty );
    }
  }
}
