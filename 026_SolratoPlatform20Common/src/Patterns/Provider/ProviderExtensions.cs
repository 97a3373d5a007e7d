using System;

namespace Solrato.Platform20.Common.Patterns.Provider
{
	/// <summary>
	/// Extension methods for <see cref="IProvider{TData}"/>.
	/// </summary>
	public static class ProviderExtensions
	{
		/// <summary>
		/// Wraps this provider with a caching provider.
		/// </summary>
		public static ProviderCache<TData> WithCache<TData>(this IProvider<TData> provider)
			=> new ProviderCache<TData>(provider);

		/// <summary>
		/// Creates a <see cref="TransformProvider{TInput,TOutput}"/> from this provider and a transformation delegate.
		/// </summary>
		public static IProvider<TOutput> Transform<TInput, TOutput>(
				this IProvider<TInput> provider, Func<TInput, TOutput> transform)
			=> new TransformProvider<TInput, TOutput>(transform, provider);

		/// <summary>
		/// Convenience method for creating a <see cref="ConstantProvider{TData}"/> from an ordinary value object.
		/// </summary>
		public static IProvider<T> AsConstantProvider<T>(this T value) => new ConstantProvider<T>(value);
	}
}
