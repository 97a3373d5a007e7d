namespace Solrato.Platform20.Common.Patterns.Provider
{
	/// <summary>
	/// An <see cref="IProvider{T}"/> that always provides the same object.
	/// </summary>
	public sealed class ConstantProvider<TData> : IProvider<TData>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="data">The data object to provide when requested.</param>
		public ConstantProvider(TData data)
		{
			// Null is accepted and is then returned on every call.
			Data = data;
		}

		private TData Data { get; }

		public TData GetData() => Data;
	}
}
