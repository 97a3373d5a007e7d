using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling
{
	/// <summary>
	/// Helper class that allows suspending and resuming updates, and re-run them automatically when resuming.
	/// </summary>
	public class UpdatePauser
	{
		/// <summary>
		/// This counts nested suspensions; updates stay held until every SuspendUpdates call is
		/// matched.
		/// </summary>
		private int Suspensions { get; set; }
		public bool IsSuspended
		{
			get { return Suspensions > 0; }
		}

		public void SuspendUpdates()
		{
			Suspensions++;
		}

		/// <summary>
		/// To be called when an update is to be resumed.
		/// Runs all updates that were registered while suspended when the last suspension is resumed.
		/// </summary>
		/// <returns><c>true</c> if the updates were actually resumed and pending updates invoked,
		/// <c>false</c> if still suspended because other sources still added suspensions.</returns>
		public bool ResumeUpdates()
		{
			// The count is clamped at zero. Suspending twice and resuming once leaves 1 and
			// returns false; an unmatched resume at 0 stays 0 and runs whatever is pending.
			Suspensions = Math.Max(0, Suspensions - 1);

			if (IsSuspended)
				return false;

			// Pending invocations run in the order of their most recent request.
			foreach (var item in PendingUpdates)
				item.Invoke();
			PendingUpdates.Clear();

			return true;
		}

		/// <summary>
		/// Executes an action.
		/// If updates are suspended, registers the method/data object to be run again when updates are resumed again.
		/// </summary>
		/// <param name="action">Method to be run.</param>
		public void Run(Action action)
		{
			Run(new PendingInvocation(action));
		}

		/// <summary>
		/// Executes an action.
		/// If updates are suspended, registers the method/data object to be run again when updates are resumed again.
		/// </summary>
		/// <typeparam name="T">Type of data parameter.</typeparam>
		/// <param name="action">Method to be run.</param>
		/// <param name="data">Data object to be passed to the method.</param>
		public void Run<T>(Action<T> action, T data)
		{
			Run(new PendingInvocation(action, data));
		}

		private void Run(PendingInvocation action)
		{
			if (IsSuspended)
			{
				// method is ran again anyway, so we need to remove pending updates
				PendingUpdates.Remove(action);
				// Removing and re-adding keeps at most one entry per delegate and moves it to the
				// end. Equality ignores parameters, so Run(f, 1) then Run(f, 2) runs only f(2).
				PendingUpdates.Add(action);
			}
			else
			{
				// execute immediately
				action.Invoke();
			}
		}

		/// <summary>
		/// Equality compares only the delegate, by target and method. List.Remove uses this through
		/// IEquatable.
		/// </summary>
		private class PendingInvocation : IEquatable<PendingInvocation>
		{
			public PendingInvocation(Delegate update, params object[] parameters)
			{
				Update = update;
				Parameters = parameters;
			}

			public Delegate Update { get; }
			public object[] Parameters { get; }

			public bool Equals(PendingInvocation other)
			{
				return Update.Equals(other.Update);
			}

			public void Invoke()
			{
				// DynamicInvoke wraps exceptions thrown by the update in
				// TargetInvocationException.
				Update.DynamicInvoke(Parameters);
			}
		}

		private List<PendingInvocation> PendingUpdates { get; } = new List<PendingInvocation>();
	}

	public class UpdatePropagationException : Exception
	{
		public UpdatePropagationException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
