/*
 * Tracks selected series in most-recent-first order, so index 0 is the last selected and
 * LastSelected reads it. SetSelection and UpdateSelections change the list without raising events.
 * ClearAllSelections, UpdateAll, the ISelectionModel SetSelected and SelectAll with non-empty
 * input raise AllSelectionsChanged followed by SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
  public sealed class SeriesModelSelection : ISelectionModel
  {
    #region Events

    public event EventHandler SelectionChanged;

    #endregion

    #region Fields

    private List<SeriesModel> _selectionOrder = new List<SeriesModel>();

    #endregion

    #region Implementation of ISelectionModel

    bool ISelectionModel.IsAnythingSelected
    {
      get { return _selectionOrder.Any(); }
    }

    void ISelectionModel.DeselectAll()
    {
      ClearAllSelections();
    }

    /// <summary>
    /// Old entries missing from the new selection are removed first; then each new item is moved to
    /// the front unless it is already selected, so the last newly added item becomes LastSelected.
    /// Example: [A, B] with new [B, C] gives [B], B stays, C is inserted at the front, and the
    /// result is [C, B]. Items must be SeriesModel instances for the cast.
    /// </summary>
    void ISelectionModel.SetSelected(IEnumerable<object> newSelection)
    {
      var newSelectedSeriesModels = newSelection.ToList();
      foreach (var oldSeriesModel in _selectionOrder.ToList())
      {
        if (!newSelectedSeriesModels.Contains(oldSeriesModel))
        {
          SetSelection(oldSeriesModel, false);
        }
      }
      foreach (var newSeriesModel in newSelectedSeriesModels)
      {
        SetSelection((SeriesModel)newSeriesModel, true);
      }
      FireAllChanged();
    }

    bool ISelectionModel.IsSelected(object item)
    {
      return IsSelected(item as SeriesModel);
    }

    #endregion

    #region Public

    public event EventHandler<SelectionChangedEventArgs> AllSelectionsChanged;

    public IEnumerable<SeriesModel> SelectedSeriesModels
    {
      get { return _selectionOrder.ToList(); }
    }

    public SeriesModel LastSelected
    {
      get { return _selectionOrder.FirstOrDefault(); }
    }

    public bool IsSelected(SeriesModel seriesModel)
    {
      return _selectionOrder.Contains(seriesModel);
    }

    /// <summary>
    /// Unselected series are appended to the end, so they become LastSelected only if nothing was
    /// selected before; empty input raises no event.
    /// </summary>
    public void SelectAll(IEnumerable<SeriesModel> seriesToSelect)
    {
      var selectedSeries = seriesToSelect.ToList();
      if (selectedSeries.Count == 0)
        return;

      foreach (var series in selectedSeries)
      {
        if (!IsSelected(series))
          _selectionOrder.Add(series);
      }

      FireAllChanged();
    }

    public void UpdateAll()
    {
      FireAllChanged();
    }

    public void ClearAllSelections()
    {
      _selectionOrder.Clear();

      FireAllChanged();
    }

    /// <summary>
    /// Swaps each selected entry for the Equals-matching instance in availableSeriesModels, keeping
    /// order and dropping entries with no match; raises no event.
    /// </summary>
    public void UpdateSelections(ICollection<SeriesModel> availableSeriesModels)
    {
      var copiedSelectionOrder = new List<SeriesModel>();
      foreach (var series in _selectionOrder.ToList())
      {
        var copy = availableSeriesModels.FirstOrDefault(s => s.Equals(series));
        if (copy != null)
          copiedSelectionOrder.Add(copy);
      }
      _selectionOrder = copiedSelectionOrder;
    }

    /// <summary>
    /// Does nothing when the state already matches, so an already selected series keeps its
    /// position; selecting otherwise moves the series to the front.
    /// </summary>
    public void SetSelection(SeriesModel seriesModel, bool isSelected)
    {
      if (IsSelected(seriesModel) == isSelected)
        return;

      _selectionOrder.Remove(seriesModel);
      if (isSelected)
        _selectionOrder.Insert(0, seriesModel);
    }

    #endregion

    #region Privates

    private void FireAllChanged()
    {
      AllSelectionsChanged?.Invoke(this, new SelectionChangedEventArgs());
      SelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    #endregion
  }


  public class SelectionChangedEventArgs : EventArgs
  {
  }
}
