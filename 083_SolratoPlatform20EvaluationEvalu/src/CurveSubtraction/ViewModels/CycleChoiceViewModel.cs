/*
 * Wraps a CycleChoiceModel for display, exposing its cycle key and a label built from the cycle
 * number and the step purpose's display name. Equality and hash code come from the wrapped model.
 */
using System.Globalization;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.ViewModels
{
	public class CycleChoiceViewModel : ValidatingViewModel
	{
		public CycleChoiceViewModel(CycleChoiceModel model)
		{
			Model = model;
		}

		private CycleChoiceModel Model { get; }

		public string DisplayName => GetDisplayName();

		public string CycleKey => Model.CycleKey;

		private string GetDisplayName()
		{
			// Example: cycle number 12 gives "12" formatted for the current culture, then a space,
			// then the purpose's display name.
			return Model.CycleNumber.ToString(CultureInfo.CurrentCulture) + " " + EnumDisplayNames.ToDisplayName(Model.StepPurpose);
		}

		public override bool Equals(object obj)
		{
			var cumc = obj as CycleChoiceViewModel;
			return cumc != null && Equals(Model, cumc.Model);
		}

		public override int GetHashCode()
		{
			return Model.GetHashCode();
		}
	}
}
