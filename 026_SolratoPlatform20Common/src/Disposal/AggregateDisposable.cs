/*
 * Disposes a fixed group of disposables with one call, trying every item in list order even when
 * earlier ones throw. The constructor copies the sequence into a list, so later changes to the
 * caller's collection don't change what gets disposed, and it rejects a null sequence at once.
 * Dispose gathers each exception it catches and rethrows them together only after the last item
 * has been tried.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.ExceptionManagement;

#pragma warning disable CA2213 // Disposable fields should be disposed. - false positive - will be fixed in 2.8, see: https://github.com/dotnet/roslyn-analyzers/issues/2629

namespace Solrato.Platform20.Common.Disposal
{
    public sealed class AggregateDisposable : IDisposable
    {
        public AggregateDisposable(IEnumerable<IDisposable> disposables)
        {
            var copiedDisposables = disposables?.ToList();
            this.Disposables = copiedDisposables ?? throw new ArgumentNullException(nameof(disposables));
        }

        private IEnumerable<IDisposable> Disposables { get; }

        [SuppressMessage("Design", "CA1065:Do not raise exceptions in unexpected locations", Justification = "This is a precaution to ensure that all disposables will have a chance to dispose before throwing the exception.")]
        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "This is a precaution to ensure that all disposables will have a chance to dispose before throwing the exception.")]
        public void Dispose()
        {
            List<Exception> thrownExceptions = new List<Exception>();
            foreach (var disposable in Disposables)
            {
                try
                {
                    disposable.Dispose();
                }
                catch (Exception ex)
                {
                    thrownExceptions.Add(ex);
                }
            }

            if (thrownExceptions.Count > 0)
            {
                // Example: with three items where the second throws, the first and third are still
                // disposed and the AggregateException carries that one exception.
                throw new AggregateException(thrownExceptions);
            }
        }
    }
}

#pragma warning restore CA2213
