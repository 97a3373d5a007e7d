/*
 * Builds the read-only "Data grouping" preview section for a grouping template. It adds one row
 * per template choice, in model order. Each row is labelled by GroupingTemplateHelpers using the
 * selectable injections and carries the choice's inclusion flag.
 */
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public class GroupingPreviewViewModel : PropertyChangedNotifier
	{
		private GroupingTemplateModel Model { get; set; }

		private ISelectableInjectionsTemplate SelectableInjections { get; set; }

		/// <summary>
		/// Both values are stored as given. CreateSection reads Model.GroupingChoices, so the model
		/// must be non-null by then.
		/// </summary>
		public GroupingPreviewViewModel(GroupingTemplateModel model, ISelectableInjectionsTemplate selectableInjections)
		{
			Model = model;
			SelectableInjections = selectableInjections;
		}

		/// <summary>
		/// Each call builds a new section from the model's current choices.
		/// </summary>
		public PreviewSection CreateSection()
		{
			var section = new PreviewSection("Data grouping");
			section.Add(Model.GroupingChoices.Select(c => new PreviewRow(GroupingTemplateHelpers.GetDisplayName(c, SelectableInjections), c.IsIncluded)));

			return section;
		}
	}
}
