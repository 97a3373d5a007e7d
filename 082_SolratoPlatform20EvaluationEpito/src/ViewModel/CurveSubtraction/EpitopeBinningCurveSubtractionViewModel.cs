/*
 * Presents the epitope binning sensorgram subtraction settings, adding a blank-injection picker on
 * top of the shared curve subtraction base. Choice view models are built lazily from the model's
 * blank injections. The current selection lives in the model's BlankInjectionSelection and is
 * looked up there on each read. Setting a new choice writes it into the model, raises change
 * notification and informs the callback, and blank-definition changes from the base are forwarded
 * to the same callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveSubtraction
{
  public class EpitopeBinningCurveSubtractionViewModel : CurveSubtractionViewModelBase
  {
    [NotNull]
    private readonly IEpitopeBinningCurveSubtractionViewModelCallback _callback;

    [NotNull]
    private readonly EpitopeBinningCurveSubtractionModel _epitopeBinningCurveSubtractionModel;

    [CanBeNull]
    private List<BlankInjectionChoiceViewModel> _blankInjectionChoices;

    [CanBeNull]
    private BlankInjectionChoiceViewModel _selectedBlankInjectionChoice;

    #region Sonar Squid

    private bool _disposed;

    #endregion

    public EpitopeBinningCurveSubtractionViewModel(
      [NotNull] EpitopeBinningCurveSubtractionModel epitopeBinningCurveSubtractionModel,
      [NotNull] IEpitopeBinningCurveSubtractionViewModelCallback callback,
      [NotNull] IGxPFeature gxPFeature)
      : base("Sensorgram subtraction",
        epitopeBinningCurveSubtractionModel.CurveSubtractionModel,
        gxPFeature)
    {
      _epitopeBinningCurveSubtractionModel = epitopeBinningCurveSubtractionModel;
      _callback = callback;
    }

    /// <summary>
    /// Built once on first read and then kept; only this class can reset the private field, and
    /// nothing here does, so later changes to the model's BlankInjections do not show in this list.
    /// </summary>
    [CanBeNull, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public List<BlankInjectionChoiceViewModel> BlankInjectionChoices
    {
      get
      {
        if (_blankInjectionChoices != null)
        {
          return _blankInjectionChoices;
        }

        _blankInjectionChoices = new List<BlankInjectionChoiceViewModel>();

        foreach (var injectionType in _epitopeBinningCurveSubtractionModel.BlankInjectionSelection.BlankInjections)
        {
          _blankInjectionChoices.Add(new BlankInjectionChoiceViewModel(injectionType));
        }

        return _blankInjectionChoices;
      }
    }

    [CanBeNull, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public BlankInjectionChoiceViewModel SelectedBlankInjectionChoice
    {
      get
      {
        // Derived from the model rather than from the stored field, so a selection changed
        // directly on the model is reflected here; returns null when no choice's injection equals
        // the model's selection.
        return BlankInjectionChoices.FirstOrDefault(c =>
          c.Injection.Equals(_epitopeBinningCurveSubtractionModel.BlankInjectionSelection.SelectedBlankInjection));
      }

      set
      {
        // Null is rejected even though the getter can return null, so the view cannot clear the
        // selection through this setter.
        if (value == null)
        {
          throw new ArgumentNullException(nameof(value));
        }

        // Compared with the model's current selection, so setting the same choice
        // again does not notify twice.
        if (Equals(_epitopeBinningCurveSubtractionModel.BlankInjectionSelection.SelectedBlankInjection, value.Injection))
        {
          return;
        }

        _selectedBlankInjectionChoice = value;
        // The model is updated before notification so that the getter, which reads the model,
        // already returns the new choice when listeners re-read it.
        _epitopeBinningCurveSubtractionModel.BlankInjectionSelection.SelectedBlankInjection = value.Injection;
        RaisePropertyChanged(() => SelectedBlankInjectionChoice);
        _callback?.SelectedBlankInjectionChanged();
      }
    }

    public void UpdateAtBlankInjectionChanged()
    {
      UpdateBlankDefinitions();
    }

    /// <summary>
    /// Runs the same refresh as a blank-injection change first, then clears the base's cycle
    /// choices.
    /// </summary>
    public void Update()
    {
      UpdateAtBlankInjectionChanged();
      ClearCycleChoices();
    }

    public override void SelectedBlankDefinitionChanged()
    {
      _callback.SelectedBlankDefinitionChanged();
    }


    /// <summary>
    /// The base disposal runs on every call, whether or not this instance was already marked
    /// disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        _disposed = true;
      }

      base.Dispose(disposing);
    }
  }
}
