/*
 * Combines several IServiceLocator instances into one and asks them in the order they were added.
 * Single-value lookups return the answer of the first locator that does not throw. They throw
 * InvalidOperationException when every locator throws or the list is empty. Multi-value lookups
 * concatenate the results of all locators and skip any locator whose call throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Services
{
    public class AggregateServiceLocator : IServiceLocator
    {
        /// <summary>
        /// Kept in insertion order, which decides which locator wins a single-value lookup; Add
        /// skips a locator that is already present by Equals.
        /// </summary>
        private readonly List<IServiceLocator> _locators = new List<IServiceLocator>();

        /// <summary>
        /// With no arguments the aggregate starts empty, and every single-value lookup throws until
        /// Add is called.
        /// </summary>
        public AggregateServiceLocator(params IServiceLocator[] locators)
        {
            foreach (var locator in locators)
            {
                Add(locator);
            }
        }

        public void Add(IServiceLocator locator)
        {
            if (!_locators.Contains(locator))
            {
                _locators.Add(locator);
            }
        }

        public T GetExportedValue<T>()
        {
            foreach (var locator in _locators)
            {
                try
                {
                    // Any exception, including one meaning the export is missing, moves on to the
                    // next locator; the exception itself is not kept.
                    return locator.GetExportedValue<T>();
                }
                catch (Exception) { }
            }

            throw new InvalidOperationException();
        }

        public T GetExportedValue<T>(string contractName)
        {
            foreach (var locator in _locators)
            {
                try 
                {
                    return locator.GetExportedValue<T>(contractName);
                }
                catch (Exception) { }
            }

            throw new InvalidOperationException();
        }

        public IEnumerable<T> GetExportedValues<T>()
        {
            var values = Enumerable.Empty<T>();
            foreach (var locator in _locators)
            {
                try
                {
                    // Concat is deferred, so each locator's sequence is only enumerated when the
                    // caller enumerates the result; the try covers only the call that returns each
                    // sequence.
                    values = values.Concat(locator.GetExportedValues<T>());
                }
                catch (Exception) { }
            }

            return values;
        }

        public IEnumerable<T> GetExportedValues<T>(string contractName)
        {
            var values = Enumerable.Empty<T>();
            foreach (var locator in _locators)
            {
                try
                {
                    values = values.Concat(locator.GetExportedValues<T>(contractName));
                }
                catch (Exception) { }
            }

            return values;
        }

        public IEnumerable<Lazy<T, TMetadataView>> GetExports<T, TMetadataView>()
        {
            var values = Enumerable.Empty<Lazy<T, TMetadataView>>();
            foreach (var locator in _locators)
            {
                try
                {
                    values = values.Concat(locator.GetExports<T, TMetadataView>());
                }
                catch (Exception) { }
            }

            return values;
        }

        public void Remove(IServiceLocator locator)
        {
            // Removing a locator that is not in the list does nothing.
            _locators.Remove(locator);
        }
    }
}
