using System.Collections.Generic;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization
{
    /// <summary>
    /// Contains immobilization chemistry configurations
    /// </summary>
    public sealed class ImmobilizationChemistryConfiguration
    {
        /// <summary>The assay step templates.</summary>
        public IEnumerable<AssayStepTemplate> AssayStepTemplates { get; }

        /// <summary>Constructor of immobilization chemistry configuration</summary>
        /// <param name="assayStepTemplates">A list of assay step templates</param>
        public ImmobilizationChemistryConfiguration(IEnumerable<AssayStepTemplate> assayStepTemplates)
        {
            // Stored as given, may be null, and is not copied.
            this.AssayStepTemplates = assayStepTemplates;
        }
    }
}
