using System.Collections.Generic;

namespace Solrato.Platform20.Common.Patterns.Refreshable
{
	/// <summary>
	/// Implementation of the composite pattern. Delegates interface methods to multiple <see cref="IRefreshable{T}"/> objects.
	/// </summary>
	public sealed class AggregateRefreshable<T> : IRefreshable<T>
	{
		/// <summary>
		/// The same data object is passed to every child. Order is not guaranteed, and the first
		/// exception stops the rest.
		/// </summary>
		public void Refresh(T data)
		{
			// Changing the set from inside a child's Refresh throws InvalidOperationException
			// during enumeration.
			foreach(var refreshable in Refreshables) { refreshable.Refresh(data); }
		}

		/// <summary>
		/// Adds an <see cref="IRefreshable"/> to the aggregate.
		/// </summary>
		/// <param name="refreshable"></param>
		public void Add(IRefreshable<T> refreshable) { Refreshables.Add(refreshable); }

		/// <summary>
		/// Removes an <see cref="IRefreshable"/> from the aggregate.
		/// </summary>
		/// <param name="refreshable"></param>
		public void Remove(IRefreshable<T> refreshable) { Refreshables.Remove(refreshable); }

		/// <summary>
		/// Removes all children <see cref="IRefreshable"/>s from the aggregate.
		/// </summary>
		public void Clear() { Refreshables.Clear(); }

		/// <summary>
		/// Duplicates collapse to a single entry, so one Remove fully unregisters a child that was
		/// added twice.
		/// </summary>
		private HashSet<IRefreshable<T>> Refreshables { get; } = new HashSet<IRefreshable<T>>();
	}
}
