using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A class that can be used for caching purposes.
    /// </summary>
    public sealed class ParameterCache
    {
        /// <summary>
        /// Values are stored as object so parameters of different TType share one cache; TryGet
        /// restores the type.
        /// </summary>
        Dictionary<ParameterKey, object> Cache { get; } = new();

        /// <summary>
        /// All currently cached keys.
        /// </summary>
        public IEnumerable<ParameterKey> CachedKeys => Cache.Keys;

        /// <summary>
        /// Tries to remove the given key from the cache.
        /// </summary>
        public bool Remove(ParameterKey key) => Cache.Remove(key);

        /// <summary>
        /// Clears the cache.
        /// </summary>
        public void Clear() => Cache.Clear();

        /// <summary>
        /// Returns a validator that validates the given key as a parameter.
        /// </summary>
        public IValidator GetValidator(ParameterKey key) => (IValidator)Cache[key];

        /// <summary>
        /// Adds a new parameter to the cache.
        /// </summary>
        public void Add<TType>(ParameterKey<TType> key, IParameter<TType> parameter) =>
            Cache.Add(key, parameter);

        /// <summary>
        /// Returns true if the given parameter is contained inside the cache.
        /// </summary>
        public bool ContainsParameter(ParameterKey key) => Cache.ContainsKey(key);

        /// <summary>
        /// Tries to get a value for the given parameter.
        /// </summary>
        public bool TryGet<TType>(ParameterKey<TType> key, out IParameter<TType>? parameter)
        {
            if (!Cache.TryGetValue(key, out var value))
            {
                parameter = default;
                return false;
            }

            // A key registered under one type but requested as another is treated as a programming
            // error, not a miss.
            if (value is IParameter<TType> typedParameter)
            {
                parameter = typedParameter;
                return true;
            }

            throw new InvalidOperationException("Parameter type mismatch. This should not happen.");
        }

        /// <summary>
        /// Removes all keys matching the predicate.
        /// </summary>
        public void RemoveAllMatching(Func<ParameterKey, bool> predicate)
        {
            // Keys are copied first because removing while enumerating the dictionary's key view
            // would throw.
            foreach (var key in CachedKeys.Where(predicate).ToList())
            {
                Cache.Remove(key);
            }
        }
    }
}
