using System;

namespace Solrato.Platform20.Common.Patterns.Refreshable
{
	/// <summary>
	/// An <see cref="IRefreshable"/> which forwards calls to a delegate.
	/// </summary>
	public sealed class DelegateRefreshable : IRefreshable
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="action">The delegate to invoke when this object's refresh method is called.</param>
		public DelegateRefreshable(Action action)
		{
			Action = action ?? throw new ArgumentNullException(nameof(action));
		}

		/// <summary>
		/// The constructor never lets this be null, so Refresh needs no null check.
		/// </summary>
		private Action Action { get; }

		public void Refresh() => Action();

		/// <summary>
		/// Allows implitict conversion from an <see cref="Action"/> to a <see cref="DelegateRefreshable"/>.
		/// </summary>
		public static implicit operator DelegateRefreshable(Action action)
			=> new DelegateRefreshable(action);
	}
}
