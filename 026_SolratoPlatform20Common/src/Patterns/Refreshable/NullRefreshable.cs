namespace Solrato.Platform20.Common.Patterns.Refreshable
{
	/// <summary>
	/// An empty <see cref="IRefreshable"/> which does nothing.
	/// </summary>
	public sealed class NullRefreshable : IRefreshable
	{
		/// <summary>
		/// A private constructor forces callers to use the shared Instance.
		/// </summary>
		private NullRefreshable() { }

		/// <summary>
		/// Singleton access. Since this object is stateless, it doesn't need multiple instances.
		/// </summary>
		public static NullRefreshable Instance { get; } = new NullRefreshable();

		/// <summary>
		/// Does nothing, so it can stand in wherever an IRefreshable is required but no refresh is
		/// wanted.
		/// </summary>
		public void Refresh() { }
	}
}
