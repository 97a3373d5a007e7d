/*
 * Gathers disposables added over time and disposes them in insertion order once Dispose succeeds
 * in setting its flag. After that, Dispose returns without doing anything and Add throws
 * ObjectDisposedException. Add returns the same instance so several additions can be chained.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Concurrency;

#pragma warning disable CA2213 // Disposable fields should be disposed. - false positive - will be fixed in 2.8, see: https://github.com/dotnet/roslyn-analyzers/issues/2629

namespace Solrato.Platform20.Common.Disposal
{
    public sealed class CollectingDisposer : IDisposable
    {
        private List<IDisposable> Disposables { get; } = new List<IDisposable>();

        private AtomicFlag Disposed { get; } = new AtomicFlag(false);

        public CollectingDisposer Add(IDisposable disposable)
        {
            if (Disposed.IsSet)
            {
                throw new ObjectDisposedException("CollectingDisposer");
            }

            Disposables.Add(disposable);

            return this; // Support chaining.
        }

        public void Dispose()
        {
            if (!Disposed.TrySet())
            {
                return;
            }

            foreach (var disposable in Disposables)
            {
                // An exception here stops the loop, so later items stay undisposed and the list
                // isn't cleared, while the flag already reads as set.
                disposable.Dispose();
            }

            Disposables.Clear();
        }
    }
}

#pragma warning restore CA2213
