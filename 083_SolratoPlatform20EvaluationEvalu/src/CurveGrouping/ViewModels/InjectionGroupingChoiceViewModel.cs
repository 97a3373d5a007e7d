/*
 * Choice view model for choices bound to an injection. Its label includes the injection's text
 * and, for a user-defined variable choice, the variable key. It re-raises DisplayName whenever the
 * base Update runs.
 */
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels
{
	public class InjectionGroupingChoiceViewModel : GroupingChoiceViewModel
	{
		public InjectionGroupingChoiceViewModel(InjectionGroupingChoiceModel model, IGroupingViewModel groupingViewModel) : base(model, groupingViewModel)
		{
		}

		/// <summary>
		/// Hides the base property with a typed view. The constructor only passes an
		/// InjectionGroupingChoiceModel to the base, which is what this cast expects.
		/// </summary>
		protected new InjectionGroupingChoiceModel Model => (InjectionGroupingChoiceModel) base.Model;

		public override string DisplayName
		{
			get
			{
				var model = Model;

				// A user-defined variable choice type requires the model to be a
				// UserDefinedVariableGroupingChoiceModel. Otherwise the cast below throws
				// InvalidCastException.
				if (model.ChoiceType.Equals(GroupingChoiceType.UserDefinedVariableGroupingChoice))
				{
					var userDefinedModel = (UserDefinedVariableGroupingChoiceModel) Model;

					return GroupingChoiceTypeDisplayNames.ToDisplayName(model.InjectionTypeAndIndex, userDefinedModel.UserDefinedVariableKey, model.ChoiceType);
				}

				return GroupingChoiceTypeDisplayNames.ToDisplayName(model.InjectionTypeAndIndex, model.ChoiceType);
			}
		}

		/// <summary>
		/// Called from the base Update, so the label refreshes together with the visibility and
		/// inclusion notifications.
		/// </summary>
		protected override void UpdateDisplayName()
		{
			RaisePropertyChanged(() => DisplayName);
		}
	}
}
