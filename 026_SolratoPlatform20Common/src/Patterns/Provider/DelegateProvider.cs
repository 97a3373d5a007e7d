using System;

namespace Solrato.Platform20.Common.Patterns.Provider
{
	/// <summary>
	/// <see cref="IProvider{TData}"/> that forwards calls to a delegate.
	/// </summary>
	public sealed class DelegateProvider<TData> : IProvider<TData>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DelegateProvider(Func<TData> provider)
		{
			Provider = provider ?? throw new ArgumentNullException(nameof(provider));
		}

		private Func<TData> Provider { get; }

		/// <summary>
		/// The delegate runs on every call; nothing is cached.
		/// </summary>
		public TData GetData() => Provider();
	}
}
