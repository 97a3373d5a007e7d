/*
 * Base view model for the curve subtraction settings panel, binding the mode, the cycle choices
 * and a nested BlankSubtractionViewModel to one CurveSubtractionModel. Changes to the mode or to
 * the selected cycle are written straight to the model and raise property change notifications.
 * They then call the abstract SelectedBlankDefinitionChanged so that the derived class can react.
 * The blank subtraction view model is enabled only while at least one blank definition choice
 * exists, and this is recomputed when the mode or the blank definitions change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.ViewModels
{
	public abstract class CurveSubtractionViewModelBase : ExpandableSettingItemViewModelBase, IBlankSubtractionViewModelCallback
	{
		private readonly IGxPFeature _gxPFeature;
		private List<CycleChoiceViewModel> _cycleChoices;
		private CycleChoiceViewModel _selectedCycleChoice;
		private bool _disposed;

		protected CurveSubtractionViewModelBase(
			string title,
			CurveSubtractionModel curveSubtractionModel,
			IGxPFeature gxPFeature)
			: base(title)
		{
			_gxPFeature = gxPFeature;
			CurveSubtractionModel = curveSubtractionModel;
			// Passes this object as the callback and hides the search dimension control for this
			// panel. The enabled flag is set afterwards because its check reads the new view
			// model's own choices.
			BlankSubtractionViewModel = new BlankSubtractionViewModel(CurveSubtractionModel.BlankSubtractionModel, CurveSubtractionModel.BlankSubtractionSettings, this, _gxPFeature) { IsVisibleBlankDefinitionSearchDimension = false };
			BlankSubtractionViewModel.IsEnabled = IsBlankSubtractionViewModelEnabled();
		}

		public bool IsLocked => _gxPFeature.IsLocked;
		public bool IsLockable => _gxPFeature.IsLockable;

		public BlankSubtractionViewModel BlankSubtractionViewModel { get; set; }

		public CurveSubtractionMode CurveSubtractionMode
		{
			get => CurveSubtractionModel.CurveSubtractionMode;
			set
			{
				// Setting the current mode again does nothing, so no notification or recalculation
				// is triggered.
				if (value == CurveSubtractionMode) return;
				
				Solrato.Platform20.Common.Services.BusyMouseCursor.Show();
				CurveSubtractionModel.CurveSubtractionMode = value;
				BlankSubtractionViewModel.IsEnabled = IsBlankSubtractionViewModelEnabled();
				RaisePropertyChanged(() => CurveSubtractionMode);
				RaisePropertyChanged(() => IsCycleEnabled);
				SelectedBlankDefinitionChanged();
			}
		}

		private bool IsBlankSubtractionViewModelEnabled()
		{
			return IsBlankDefinitionsAvailable;
		}

		public bool IsBlankDefinitionsAvailable => BlankSubtractionViewModel.BlankDefinitionChoiceViewModels.Count > 0;

		public abstract void SelectedBlankDefinitionChanged();

		public bool IsCycleEnabled => CurveSubtractionMode == CurveSubtractionMode.SubtractCycle;

		public List<CycleChoiceViewModel> CycleChoices
		{
			get
			{
				// Cached after the first build; ClearCycleChoices sets the cache to null, so the
				// next read rebuilds from the model's current choice models.
				if (_cycleChoices != null) return _cycleChoices;

				_cycleChoices = new List<CycleChoiceViewModel>();
				foreach (var model in CurveSubtractionModel.CycleSubtractionModel.CycleChoiceModels) _cycleChoices.Add(new CycleChoiceViewModel(model));
				return _cycleChoices;
			}
		}

	    public CycleChoiceViewModel SelectedCycleChoice
		{
			// Read from the model's selected key on every access, not from _selectedCycleChoice;
			// returns null when no choice has that key.
			get => CycleChoices.FirstOrDefault(c => c.CycleKey.Equals(CurveSubtractionModel.CycleSubtractionModel.SelectedSubtractionCycleKey));
		    set 
			{
				if (value == null) throw new ArgumentNullException(nameof(value));
				
				// CycleChoiceViewModel.Equals compares the wrapped models, so a different view
				// model around the same model counts as unchanged.
				if (Equals(SelectedCycleChoice, value)) return;
				_selectedCycleChoice = value;
				CurveSubtractionModel.CycleSubtractionModel.SelectedSubtractionCycleKey = value.CycleKey;
				RaisePropertyChanged(() => SelectedCycleChoice);
				SelectedBlankDefinitionChanged();
			}
		}

		protected void ClearCycleChoices()
		{
			// The model's choices are cleared before the cached view models are dropped, so the
			// next read of CycleChoices builds from what the model then holds.
			CurveSubtractionModel.CycleSubtractionModel.ClearCycleChoiceModels();
			_cycleChoices = null;
			_selectedCycleChoice = null;
		}

		protected CurveSubtractionModel CurveSubtractionModel { get; }

		/// <summary>
		/// Order matters: model first, then the nested view model, then the enabled flag, which
		/// reads the nested view model's updated choice list.
		/// </summary>
		protected void UpdateBlankDefinitions()
		{
			CurveSubtractionModel.UpdateBlankDefinitions();
			BlankSubtractionViewModel.UpdateAtBlankDefinitionsChanged();
			BlankSubtractionViewModel.IsEnabled = IsBlankSubtractionViewModelEnabled();
			RaisePropertyChanged(() => IsBlankDefinitionsAvailable);
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_selectedCycleChoice = null;
				// Cycle choice view models are disposed only when disposing is true; the base
				// Dispose runs on every call, including repeated ones.
				if (disposing && _cycleChoices != null)
				{
					foreach (var viewModel in _cycleChoices)
					{
						viewModel.Dispose();
					}
					_cycleChoices.Clear();
				}
				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
