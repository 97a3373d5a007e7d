/*
 * Records the injection type names that were used, ignoring case, and answers whether any name in
 * a given list was recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.MethodRun.Exceptions;

using System.Diagnostics.CodeAnalysis;

#nullable disable 


#pragma warning disable CS1591
namespace Solrato.Platform20.Control.MethodRun.Utils
{
    /// <summary>
    /// Tracker for used injection types, used for monitoring clean surface feature configuration
    /// </summary>
    internal class InjectionTracker
    {
        /// <summary>
        /// The dictionary is used as a set, so each key maps to itself.
        /// </summary>
        private readonly Dictionary<string, string> _usedInjections = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void AddInjectionType(string injection)
        {
            // A repeated name that differs only in case is ignored, and the first spelling is
            // kept.
            if (!_usedInjections.ContainsKey(injection)) _usedInjections.Add(injection, injection);
        }

        public bool ContainsInjectionTypes(IEnumerable<string> typeList)
        {
            // An empty list gives false. The check stops at the first recorded name.
            return typeList.Any(injectionType => _usedInjections.ContainsKey(injectionType));
        }
    }
}
#pragma warning restore CS1591
