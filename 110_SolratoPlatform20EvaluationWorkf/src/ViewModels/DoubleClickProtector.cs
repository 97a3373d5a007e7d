/*
 * Runs an async action only if no earlier call is still in progress; calls that arrive meanwhile
 * return at once without running their action.
 */
using System;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
	internal class DoubleClickProtector
	{
		private readonly object _lock = new object();

		private bool _isHandlingClick;

		private bool IsHandlingClick
		{
			get { lock (_lock) return _isHandlingClick; }
			set { lock (_lock) _isHandlingClick = value; }
		}

		internal async Task DoubleClickProtected(Func<Task> action)
		{
			if (IsHandlingClick)
			{
				return;
			}

			try
			{
				IsHandlingClick = true;

				await action();
			}
			finally
			{
				// Cleared even when the action throws, so later clicks are not blocked.
				IsHandlingClick = false;
			}
		}
	}
}
