using System;

namespace Solrato.Platform20.Common.Patterns.Refreshable
{
	/// <summary>
	/// Wraps an <see cref="IRefreshable{T}"/> to add it to the specified <see cref="AggregateRefreshable"/> in the constructor, and allows the client to remove it again by disposing the wrapper object.
	/// </summary>
	public sealed class DisposingRefreshable<T> : IRefreshable<T>, IDisposable
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="refreshable">The target to wrap.</param>
		/// <param name="aggregator">The aggregator to register this object with.</param>
		public DisposingRefreshable(IRefreshable<T> refreshable, AggregateRefreshable<T> aggregator)
		{
			Refreshable = refreshable ?? throw new ArgumentNullException(nameof(refreshable));
			Aggregator  = aggregator  ?? throw new ArgumentNullException(nameof(aggregator));

			// The wrapped target is what gets added, so the aggregate calls it without going
			// through this wrapper.
			Aggregator.Add(Refreshable);
		}

		private IRefreshable<T> Refreshable { get; }
		private AggregateRefreshable<T> Aggregator { get; }

		public void Refresh(T data) { Refreshable.Refresh(data); }

		/// <summary>
		/// A second Dispose is a no-op. Any other registration of the same target instance is
		/// removed as well, because the set keeps only one copy.
		/// </summary>
		public void Dispose() { Aggregator.Remove(Refreshable); }
	}
}
