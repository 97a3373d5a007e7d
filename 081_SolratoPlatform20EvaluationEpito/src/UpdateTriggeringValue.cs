using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness
{
    /// <summary>
    /// Provides value and also mapped value that is connected with <see cref="IUpdateModule"/>.
    /// </summary>
    /// <remarks>
    ///  Implementation follows the follows closely the <see cref="UpdateTriggeringValue{TValue,TResult}"/> implementation except the way MappedValue is calculated.
    /// </remarks>
    /// <typeparam name="TValue"> Type of value which needs mapping. </typeparam>
    /// <typeparam name="TResult"> Return type of mapped value. </typeparam>
    public class UpdateTriggeringValue<TValue, TResult>
    {
        private readonly IUpdateModule _updater;
        private readonly IEnumerable<Trigger> _triggered;
        private TValue _value;

        /// <summary>
        /// Holds the mapped result. It is recalculated from the current Value whenever Invalidate
        /// has run since the last read.
        /// </summary>
        private InvalidatableValue<TResult> _sorted;

        /// <summary>
        ///  Creates new <see cref="UpdateTriggeringValue{TValue,TResult}"/> that will call <paramref name="updater"/> to trigger the given <paramref name="triggered"/> when the value or mapped value is updated.
        /// </summary>
        /// <param name="mapper"> The mapper to apply onto the value on <see cref="MappedValue"/> request. </param>
        /// <param name="initial"> Initial value. </param>
        /// <param name="updater"> The updater to trigger. </param>
        /// <param name="triggers"> All triggers that invalidate this value. </param>
        /// <param name="triggered"> Triggers to call when this value is changed. </param>
        public UpdateTriggeringValue(InvalidatableMapping<TValue, TResult> mapper,
                                     TValue initial,
                                     IUpdateModule updater,
                                     IEnumerable<Trigger> triggers,
                                     IEnumerable<Trigger> triggered)
        {
            // The mapping is evaluated immediately by the InvalidatableValue constructor, before
            // _value is set, so the first mapping sees default(TValue) rather than initial.
            _sorted = new InvalidatableValue<TResult>(() => mapper(Value));
            _updater = updater;
            _triggered = triggered;
            _value = initial;
            // Registers Invalidate against the incoming triggers, so an external trigger both
            // refreshes MappedValue and re-fires the triggered set.
            _updater.RegisterUpdateDependency(triggers, Invalidate, triggered);
        }

        /// <summary>
        ///  Gets the mapped value. If any of the triggers is marked dirty this will be recalculated.
        /// </summary>
        public TResult MappedValue
        {
            get
            {
                return _sorted.Value;
            }
        }

        /// <summary>
        ///  Gets the current value. If changed, the triggers are triggered.
        /// </summary>
        public TValue Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Equal values are ignored, so assigning the same value neither invalidates nor
                // fires triggers. Object.Equals handles null on either side.
                if (!Equals(_value, value))
                {
                    _value = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Invalidates the underlying value to be recalculated next time and triggers the update module.
        /// </summary>
        public void Invalidate()
        {
            // The mapped value is marked stale before triggering, so handlers that read
            // MappedValue see a fresh result.
            _sorted.Invalidate();
            // The triggered sequence is enumerated again on every invalidation.
            _updater.Trigger(_triggered.ToArray());
        }
    }
}
