/*
 * Exposes the curve analysis mode and lock state as a collapsible settings item whose title
 * follows the mode. The mode is read from the settings model on every get. A change goes through
 * the settings object, then the mode-change callback, then a title refresh. Change notification
 * for the mode comes only from UpdateAfterCurveAnalysisModeChanged, not from the setter itself.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public class CurveAnalysisSettingsViewModel : ExpandableSettingItemViewModelBase
	{
		private readonly IGxPFeature _gxPFeature;
		private readonly ICurveAnalysisSettingsCallback _curveAnalysisModeCallback;
		private readonly ICurveAnalysisSettings _curveAnalysisSettings;
		/// <summary>
		/// Taken once in the constructor from the settings object, so every later read and the
		/// equality check use this same model instance.
		/// </summary>
		private readonly ICurveAnalysisSettingsModel _curveAnalysisSettingsModel;
		private object _selectedCommand;

		public CurveAnalysisMode SelectedCurveAnalysisMode
		{
			get => _curveAnalysisSettingsModel.CurveAnalysisMode;
			set
			{
				// Setting the current mode again returns early, so the callback and the title
				// refresh run only on a real change.
				if (_curveAnalysisSettingsModel.CurveAnalysisMode == value) return;
				_curveAnalysisSettings.SetCurveAnalysisMode(value);
				_curveAnalysisModeCallback.CurveAnalysisModeChanged();
				UpdateTitle();
			}
		}

		public object SelectedCommand
		{
			get => _selectedCommand;
			set
			{
				// For object, == compares references, so a different boxed copy of an equal value
				// still counts as a change.
				if (_selectedCommand == value) return;
				_selectedCommand = value;
				RaisePropertyChanged(() => SelectedCommand);
			}
		}

		public bool IsLocked => _gxPFeature.IsLocked;
		public bool IsLockable => _gxPFeature.IsLockable;

		public CurveAnalysisSettingsViewModel(ICurveAnalysisSettings curveAnalysisSettings, ICurveAnalysisSettingsCallback curveAnalysisModeCallback, IGxPFeature gxPFeature)
			: base("Curve analysis")
		{
			_curveAnalysisSettings = curveAnalysisSettings;
			_curveAnalysisSettingsModel = curveAnalysisSettings.CurveAnalysisSettings;
			_curveAnalysisModeCallback = curveAnalysisModeCallback;
			_gxPFeature = gxPFeature;
			UpdateTitle();
		}
		public void UpdateAfterCurveAnalysisModeChanged()
		{
			RaisePropertyChanged(() => SelectedCurveAnalysisMode);
			UpdateTitle();
		}

		public void UpdateTitle()
		{
			switch (_curveAnalysisSettingsModel.CurveAnalysisMode)
			{
				case CurveAnalysisMode.Pla:
					Title = @"Curve analysis: PLA";
					break;
				case CurveAnalysisMode.Ec50:
					Title = @"Curve analysis: EC50";
					break;
				case CurveAnalysisMode.None:
					Title = @"Curve analysis: None";
					break;
				// An unrecognised mode falls back to the None title.
				default:
					Title = @"Curve analysis: None";
					break;
			}
		}
	}
}
