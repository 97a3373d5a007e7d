/*
 * Pairs an updater delegate with the triggers its run sets off; Invoke only calls the updater.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling
{
	public class UpdateAction<TTrigger>
	{
		public UpdateAction(Updater updater, params TTrigger[] triggeredUpdates)
		{
			Updater = updater ?? throw new ArgumentNullException(nameof(updater));
			// The array is copied, so later edits to the caller's array do not change
			// TriggeredUpdates.
			TriggeredUpdates = triggeredUpdates.ToArray();
		}

		public Updater Updater { get; }
		public IEnumerable<TTrigger> TriggeredUpdates { get; }

		public void Invoke()
		{
			Updater.Invoke();
		}
	}
}
