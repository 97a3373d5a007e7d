/*
 * Wraps one disposable with a switchable flag that decides whether Dispose passes through to it.
 * The flag starts from the constructor argument, which is true by default, and WillDispose can
 * flip it at any point before disposal. While the flag is off, Dispose leaves the wrapped object
 * untouched and still reachable through Disposable.
 */
using System;
using Solrato.Platform20.Common.Concurrency;

#pragma warning disable CA2213 // Disposable fields should be disposed. - false positive - will be fixed in 2.8, see: https://github.com/dotnet/roslyn-analyzers/issues/2629

namespace Solrato.Platform20.Common.Disposal
{
    public sealed class ToggleDisposable<TDisposable> : IDisposable where TDisposable : class, IDisposable
    {
        public ToggleDisposable(TDisposable disposable)
            : this(disposable, true)
        {
        }

        public ToggleDisposable(TDisposable disposable, bool willDispose)
        {
            if (disposable == null)
            {
                throw new ArgumentNullException(nameof(disposable));
            }

            this.Disposable = disposable;
            this.DisposeFlag = new AtomicFlag(willDispose);
        }

        public TDisposable Disposable { get; }

        private AtomicFlag DisposeFlag { get; }

        public bool WillDispose
        {
            get
            {
                return this.DisposeFlag.IsSet;
            }
            set
            {
                if (value)
                {
                    this.DisposeFlag.Set();
                }
                else
                {
                    this.DisposeFlag.Unset();
                }
            }
        }

        public void Dispose()
        {
            // The flag is read at call time and nothing here clears it, so each call made while it
            // is set disposes the wrapped object again.
            if (this.DisposeFlag.IsSet)
            {
                Disposable.Dispose();
            }
        }
    }
}

#pragma warning restore CA2213
