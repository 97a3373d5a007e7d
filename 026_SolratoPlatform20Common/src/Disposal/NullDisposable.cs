using System;

namespace Solrato.Platform20.Common.Disposal
{
    /// <summary>
    /// Provides a Null-Object implementation of <see cref="IDisposable"/>.
    /// </summary>
    public sealed class NullDisposable : IDisposable
    {
        /// <summary>
        /// Shared instance, so callers can return it instead of null.
        /// </summary>
        public static NullDisposable Singleton { get; } = new NullDisposable();

        private NullDisposable() { }

        public void Dispose() { }
    }
}
