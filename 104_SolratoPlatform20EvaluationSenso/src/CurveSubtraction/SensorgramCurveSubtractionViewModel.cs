/*
 * Adapts the shared curve-subtraction view model for the sensorgram. It fixes the title, forwards
 * blank-definition selection changes to a callback, and offers refresh entry points for
 * response-injection changes and variable edits.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CurveSubtraction
{
	public class SensorgramCurveSubtractionViewModel : CurveSubtractionViewModelBase
	{
		private readonly ISensorgramCurveSubtractionViewModelCallback _callback;
		private bool _disposed;

		public SensorgramCurveSubtractionViewModel(CurveSubtractionModel curveSubtractionModel, ISensorgramCurveSubtractionViewModelCallback callback, IGxPFeature gxPFeature)
			: base("Sensorgram subtraction", curveSubtractionModel, gxPFeature)
		{
			_callback = callback;
		}

		public override void SelectedBlankDefinitionChanged()
		{
			// The callback may be null; the null-conditional call then turns the notification into
			// a no-op instead of throwing.
			_callback?.SelectedBlankDefinitionChanged();
		}

		public void UpdateAtResponseInjectionChanged()
		{
			UpdateBlankDefinitions();
		}

		public void UpdateAfterVariableEditChanged()
		{
			UpdateAtResponseInjectionChanged();
			// A variable edit first does everything a response-injection change does, rebuilding
			// the blank definitions, and then also clears the cycle choices.
			ClearCycleChoices();
		}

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
