/*
 * Routes ParametersChanged events from a parameter model to revalidators registered either for an
 * exact key or for a key filter. The constructor subscribes to the model, and Dispose unsubscribes
 * and clears all registrations. Revalidate runs every registered revalidator, with a flag that
 * stops nested calls.
 */
using Solrato.Platform20.Common.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public sealed class ParametersValidationRouter : IParametersValidationRouter
    {
        /// <summary>
        /// Revalidators for one key are grouped in a MultiValidation, created on the first
        /// registration for that key.
        /// </summary>
        private Dictionary<ParameterKey, MultiValidation> RegisteredValidatables { get; } = new Dictionary<ParameterKey, MultiValidation>();
        /// <summary>
        /// Checked against each changed batch with the stored filter.
        /// </summary>
        private List<FilteredRevalidation> RegisteredFilterValidatable { get; } = new List<FilteredRevalidation>();

        public ParametersValidationRouter(IParameterModel model)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            model.ParametersChanged += Model_ParametersChanged;
        }

        private IParameterModel Model { get; }
        /// <summary>
        /// Set while Revalidate runs, so a nested Revalidate call returns at once; event-driven
        /// revalidation does not check it.
        /// </summary>
        private bool IsRunningRevalidation { get; set; }

        public void Register(Func<ParameterKey, bool> keyFilter, IRevalidator revalidator)
        {
            RegisteredFilterValidatable.Add(new FilteredRevalidation(keyFilter, revalidator));
        }

        public void Register(ParameterKey key, IRevalidator validatable)
        {
            GetOrCreateMultiValidation(key).Add(validatable);
        }

        public void Register(ParameterKey key, params IRevalidator[] validatables)
        {
            GetOrCreateMultiValidation(key).AddRange(validatables);
        }

        private MultiValidation GetOrCreateMultiValidation(ParameterKey key)
        {
            if (!RegisteredValidatables.TryGetValue(key, out var validatable))
            {
                validatable = new MultiValidation();
                RegisteredValidatables.Add(key, validatable);
            }
            return validatable;
        }

        public void Dispose()
        {
            Model.ParametersChanged -= Model_ParametersChanged;
            RegisteredValidatables.Clear();
            RegisteredFilterValidatable.Clear();
        }

        /// <summary>
        /// Exact-key revalidators run once for each occurrence of their key, so a key listed twice
        /// runs twice. Each filter revalidator runs at most once per event if any key matches. The
        /// batch is enumerated once per filter registration, so a lazy sequence is re-evaluated
        /// each time.
        /// </summary>
        private void Model_ParametersChanged(IEnumerable<ParameterKey> keys, IParameterModel model)
        {
            foreach (var key in keys)
            {
                if (RegisteredValidatables.TryGetValue(key, out var validatable))
                {
                    validatable.Revalidate();
                }
            }

            foreach (var validatable in RegisteredFilterValidatable)
            {
                if (keys.Any(validatable.Filter))
                {
                    validatable.Revalidate();
                }
            }
        }

        /// <summary>
        /// The new router is subscribed to the same model but starts with no registrations.
        /// </summary>
        public IParametersValidationRouter CreateStandaloneRouter()
        {
            return new ParametersValidationRouter(Model);
        }
        
        /// <summary>
        /// Runs all per-key groups first, then all filter-based revalidators, whatever has changed.
        /// </summary>
        public void Revalidate()
        {
            if (IsRunningRevalidation)
            {
                return;
            }

            IsRunningRevalidation = true;
            
            foreach (var validator in RegisteredValidatables.Values)
            {
                validator.Revalidate();
            }

            foreach (var validatable in RegisteredFilterValidatable)
            {
                validatable.Revalidate();
            }

            IsRunningRevalidation = false;
        }

        private sealed class FilteredRevalidation
        {
            public FilteredRevalidation(Func<ParameterKey, bool> filter, IRevalidator revalidator)
            {
                Filter = filter ?? throw new ArgumentNullException(nameof(filter));
                Revalidator = revalidator ?? throw new ArgumentNullException(nameof(revalidator));
            }

            public Func<ParameterKey, bool> Filter { get; }
            public IRevalidator Revalidator { get; }

            public void Revalidate()
            {
                Revalidator.Revalidate();
            }
        }
    }
}
