/*
 * Fans one Revalidate call out to a fixed set of revalidators, calling each in the order they were
 * passed to the constructor.
 */
using System;
using System.Linq;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class AggregateRevalidator : IRevalidator
    {
        public AggregateRevalidator([NotNull] params IRevalidator[] revalidators)
        {
            // ToArray copies the params array, so later edits to the caller's array are not seen;
            // an explicit null array throws here.
            IRevalidator[]? revalidatorArray = revalidators?.ToArray();
            Revalidators = revalidatorArray ?? throw new ArgumentNullException(nameof(revalidators));
        }

        private IRevalidator[] Revalidators { get; }

        public void Revalidate()
        {
            foreach (IRevalidator revalidator in Revalidators)
            {
                revalidator.Revalidate();
            }
        }
    }
}
