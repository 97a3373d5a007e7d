using System.Collections.Generic;

namespace Solrato.Platform20.Common.Patterns.Refreshable
{
	/// <summary>
	/// Implementation of the composite pattern. Delegates interface methods to multiple <see cref="IRefreshable"/> objects.
	/// </summary>
	public sealed class AggregateRefreshable : IRefreshable
	{
		/// <summary>
		/// Refresh order follows HashSet enumeration, which is not guaranteed. An exception from
		/// one child stops the children after it.
		/// </summary>
		public void Refresh()
		{
			// Adding or removing children from inside a child's Refresh changes the set during
			// enumeration, which throws InvalidOperationException.
			foreach(var refreshable in Refreshables) { refreshable.Refresh(); }
		}

		/// <summary>
		/// Adds an <see cref="IRefreshable"/> to the aggregate.
		/// </summary>
		/// <param name="refreshable"></param>
		public void Add(IRefreshable refreshable) { Refreshables.Add(refreshable); }
		
		/// <summary>
		/// Removes an <see cref="IRefreshable"/> from the aggregate.
		/// </summary>
		/// <param name="refreshable"></param>
		public void Remove(IRefreshable refreshable) { Refreshables.Remove(refreshable); }

		/// <summary>
		/// Removes all children <see cref="IRefreshable"/>s from the aggregate.
		/// </summary>
		public void Clear() { Refreshables.Clear(); }

		/// <summary>
		/// Because this is a set, adding the same instance twice keeps a single entry, and that
		/// entry is refreshed once.
		/// </summary>
		private HashSet<IRefreshable> Refreshables { get; } = new HashSet<IRefreshable>();
	}
}
