using System;

namespace Solrato.Platform20.Common.Patterns.Provider
{
	/// <summary>
	/// Transforms an <see cref="IProvider{TData}"/> from one type to another.
	/// </summary>
	public sealed class TransformProvider<TInput, TOutput> : IProvider<TOutput>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public TransformProvider(Func<TInput, TOutput> transform, IProvider<TInput> input)
		{
			Transform = transform ?? throw new ArgumentNullException(nameof(transform));
			Input     = input     ?? throw new ArgumentNullException(nameof(input));
		}

		public Func<TInput, TOutput> Transform { get; }
		public IProvider<TInput> Input { get; }
		
		/// <summary>
		/// The input provider is queried and the transform is applied on every call.
		/// </summary>
		public TOutput GetData() => Transform(Input.GetData());
	}
}
