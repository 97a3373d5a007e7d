using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Contains system verification configurations
    /// </summary>
    public sealed class SystemVerificationConfiguration
    {
        /// <summary>
        /// Constructor of the system verification configurations
        /// </summary>
        /// <param name="treatStartupErrorsAsWarnings">indicates whether startup errors should be treated as warnings</param>
        /// <param name="allowedInstrumentTypes">if not empty; then contains a list of instrument types the instrument must be one of</param>
        public SystemVerificationConfiguration(bool treatStartupErrorsAsWarnings, IEnumerable<string> allowedInstrumentTypes)
        {
            TreatStartupErrorsAsWarnings = treatStartupErrorsAsWarnings;

            // An empty list is accepted and means no restriction on the instrument type. Null is
            // rejected.
            List<string> instrumentTypes = allowedInstrumentTypes?.ToList();
            if (instrumentTypes == null) throw new ArgumentNullException(nameof(allowedInstrumentTypes));
            AllowedInstrumentTypes = instrumentTypes;
        }

        /// <summary>
        /// Indicates whether startup errors should be treated as warnings
        /// </summary>
        public bool TreatStartupErrorsAsWarnings { get; }

        /// <summary>
        /// If not empty; then contains a list of instrument types the instrument must be one of
        /// </summary>
        public IEnumerable<string> AllowedInstrumentTypes { get; }
    }
}
