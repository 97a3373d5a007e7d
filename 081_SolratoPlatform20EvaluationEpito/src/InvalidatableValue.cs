using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness
{
    /// <summary>
    /// A generic readonly value that can be marked invalid.
    /// </summary>
    /// <typeparam name="TValue"> The type of value to manage. </typeparam>
    public class InvalidatableValue<TValue>
    {
        private readonly Func<TValue> _source;
        private TValue _value;

        /// <summary>
        /// Creates new invalidatable value by indirect creating it with the given <paramref name="source"/>.
        /// </summary>
        /// <param name="source"> The source to create the value with. </param>
        public InvalidatableValue(Func<TValue> source)
        {
            // The source runs once here, so the value is valid from construction on. Any exception
            // from the source surfaces to the caller.
            _source = source ?? throw new ArgumentNullException(nameof(source));
            Recalculate();
        }

        /// <summary>
        /// Invalidates the current value. The next access to <see cref="Value"/> will recalculate the property.
        /// </summary>
        public void Invalidate()
        {
            // Only a flag is cleared; the stale value stays in place until Value is next read.
            IsValid = false;
        }
        
        /// <summary>
        /// Gets a value that if a the underlying <see cref="Value"/> is up-to-date.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets the value of this readonly structure.
        /// </summary>
        public TValue Value
        {
            get
            {
                if (!IsValid)
                {
                    // Recalculation is lazy and only happens on read, so repeated invalidations
                    // cost a single source call. There is no locking around the check and the
                    // assignment.
                    Recalculate();
                }
                return _value;
            }
        }

        private void Recalculate()
        {
            _value = _source();
            IsValid = true;
        }
    }
}
