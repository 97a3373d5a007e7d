/*
 * Pairs a display title with the command it runs; both are set once in the constructor for a view
 * to bind to.
 */
using System.Windows.Input;

using Solrato.Platform20.Common.PropertyChangedSupport;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
	public class EvaluationMethodAction : PropertyChangedNotifier
	{
		public string ActionTitle
		{
			get;
			private set;
		}

		public ICommand ActionCommand
		{
			get;
			private set;
		}

		public EvaluationMethodAction([NotNull] string title, [NotNull] ICommand command)
		{
			this.ActionTitle = title;
			this.ActionCommand = command;
		}
	}
}
