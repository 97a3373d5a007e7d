using System;

namespace Solrato.Platform20.Common.Patterns.Refreshable
{
	/// <summary>
	/// Wraps an <see cref="IRefreshable"/> to add it to the specified <see cref="AggregateRefreshable"/> in the constructor, and allows the client to remove it again by disposing the wrapper object.
	/// </summary>
	public sealed class DisposingRefreshable : IRefreshable, IDisposable
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="refreshable">The target to wrap.</param>
		/// <param name="aggregator">The aggregator to register this object with.</param>
		public DisposingRefreshable(IRefreshable refreshable, AggregateRefreshable aggregator)
		{
			Refreshable = refreshable ?? throw new ArgumentNullException(nameof(refreshable));
			Aggregator  = aggregator  ?? throw new ArgumentNullException(nameof(aggregator));

			// Only the wrapped target is registered, not this wrapper, so Refresh on the aggregate
			// reaches the target directly.
			Aggregator.Add(Refreshable);
		}

		private IRefreshable Refreshable { get; }
		private AggregateRefreshable Aggregator { get; }

		public void Refresh() { Refreshable.Refresh(); }

		/// <summary>
		/// Disposing more than once is harmless, because removing a child that is already gone does
		/// nothing. If the same target was registered elsewhere, that registration is removed too,
		/// since the set holds it only once.
		/// </summary>
		public void Dispose() { Aggregator.Remove(Refreshable); }
	}
}
