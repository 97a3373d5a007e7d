using System;

namespace Solrato.Platform20.Common.Patterns.Provider
{
	/// <summary>
	/// <see cref="IProvider{TData}"/> that caches the data provided by another provider. This is useful for expensive objects that aren't expected to change during a session.
	/// </summary>
	public sealed class ProviderCache<TData> : IProvider<TData>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ProviderCache(IProvider<TData> provider)
		{
			Provider = provider ?? throw new ArgumentNullException(nameof(provider));
		}
		
		private IProvider<TData> Provider { get; }

		/// <summary>
		/// Gets the cached object. This is not necessarily the same object returned by the wrapped provider, but may be a copy of it.
		/// </summary>
		public TData CachedData { get; private set; }

		/// <summary>
		/// Indicates whether <see cref="CachedData"/> may be returned.
		/// </summary>
		public bool IsValid { get; private set; }

		/// <summary>
		/// Forces this provider to update its cached value when next accessed.
		/// </summary>
		public void Invalidate() { IsValid = false; }

		/// <summary>
		/// Not thread-safe: two threads calling at the same time while invalid can both query the
		/// wrapped provider.
		/// </summary>
		public TData GetData()
		{
			GetValueIfInvalid();
			return CachedData;
		}

		private void GetValueIfInvalid()
		{
			if(!IsValid)
			{
				// If the wrapped provider throws, IsValid stays false and the next call tries
				// again.
				CachedData = Provider.GetData();
				// A null result is cached as well, because validity is tracked separately from the
				// data.
				IsValid = true;
			}
		}
	}
}
